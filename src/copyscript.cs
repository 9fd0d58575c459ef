/*
 * Holds fixed text for the feedback mail, sharing by email, Twitter and Facebook, the
 * no-connection message and the high-score popups. The constructor fills each group of strings
 * once. It reads AppController's market, so that market must be known when the instance is first
 * built. Strings containing {0} or {1} are format templates with placeholders for a value such as
 * a score or mission name.
 */
using UnityEngine;
using DallaVo;

public sealed class CopyScript : SingletonBase<CopyScript>
{
	#region Structures

	/// <summary>
	/// Email share text, with separate iOS and Android subject and body. The constructor sets
	/// mailAddress to an empty string.
	/// </summary>
	public struct ShareEmail
	{
		public string mailAddress;
		public string subject ;
		public string body;
		public string androidSubject;
		public string androidBody;
	};
	
	/// <summary>
	/// Twitter text: a profile URL, messages for an unsupported tweet sheet and for a missing
	/// sign-in, and status lines for menu, high-score, high-damage and mission shares, each with an
	/// Android counterpart. The score, damage and mission statuses each carry one {0} placeholder.
	/// </summary>
	public struct ShareTwitter
	{
		public string URL;
		public string tweetSheetUnsupportedTitle;
		public string tweetSheetUnsupportedBody;
		public string notLoggedInTitle;
		public string notLoggedInBody;
		public string androidMenuStatus;
		public string menuStatus;
		public string menuImageLink;
		
		public string androidHiScoreStatus;
		public string hiScoreStatus;
		public string hiScoreImageLink;
		
		public string androidHiDamageStatus;
		public string hiDamageStatus;
		public string hiDamageImageLink;
		
		public string androidMissionStatus;
		public string missionStatus;
	};
	
	/// <summary>
	/// Facebook text: a page URL, game links for iOS and Android, image links for the menu, score
	/// and damage posts, and title and body strings for the menu, high-score, high-damage and
	/// mission posts. The score, damage and mission titles carry a {0} placeholder.
	/// </summary>
	public struct ShareFacebook
	{
		public string URL;
		
		public string gameLink;
		public string androidGameLink;
		public string menuImageLink;
		public string menuTitle;
		public string menuBody;
		
		public string androidMenuTitle;
		public string androidMenuBody;
		
		public string hiScoreImageLink;
		public string hiScoreTitle;
		public string hiScoreBody;
		public string androidHiScoreBody;
		
		public string hiDamageImageLink;
		public string hiDamageTitle;
		public string hiDamageBody;
		public string androidHiDamageBody;
		
		public string missionTitle;
		public string missionStatus;
		public string androidMissionStatus;
	};
	
	/// <summary>
	/// Feedback mail address, subject and body. The iOS subject has two placeholders, {0} and {1},
	/// while the Android subject has only {0}.
	/// </summary>
	public struct Feedback
	{
		public string mailAddress;
		public string subject;
		public string body;
		public string androidSubject;
		public string androidBody;
	};
	
	/// <summary>
	/// Title and body for the message shown when there is no connection.
	/// </summary>
	public struct Internet
	{
		public string cannotConnect_Title;
		public string cannotConnect_Body;
	};
	
	public struct Review
	{
		public string title;
		public string message;
		public string yes;
		public string no;
	};
	
	/// <summary>
	/// Popup descriptions for a new score record and a new damage record.
	/// </summary>
	public struct Hiscore
	{
		public string popupScoreDescription;
		public string popupDamageDescription;
	};
	
	#endregion
	
	
	#region Private Properties
	
	/// <summary>
	/// Each struct starts with every string set to null, and the constructor fills it in. Any field
	/// the constructor does not assign stays null.
	/// </summary>
	Feedback feedback = new Feedback();
	Review review = new Review();
	ShareEmail email = new ShareEmail();
	ShareTwitter twitter = new ShareTwitter();
	ShareFacebook facebook = new ShareFacebook();
	Internet internet = new Internet();
	Hiscore hiscore = new Hiscore();
	
	#endregion
	
	
	#region Private Methods
	
	/// <summary>
	/// Reads AppController.Instance.GetMarket several times, so building this object also touches
	/// AppController's singleton. Market.Google selects the first store link, and any other market
	/// selects the second.
	/// </summary>
	CopyScript()
	{
		feedback.mailAddress = "support@studio.example";
		feedback.subject = "Traffic Panic London Feedback (Version: {0} / {1})";
		// The body is plain text with \n line breaks and empty fields for the user to fill in. The
		// iOS version asks for device, generation and iOS version, and the Android version asks
		// only for device and OS version.
		feedback.body = "Thanks for playing! We'd love to hear your comments.\nIf there's a problem, we're really sorry, but please let us know by filling out the details below and we'll try our best to fix it!\nDevice: \nGeneration: \niOS Version:\nPlease describe the issue in as much detail as you can: \n\n\nThanks very much for your help!\nNeon Play";
		feedback.androidSubject = "Traffic Panic London Feedback (Version: {0})";
		feedback.androidBody = "Thanks for playing! We'd love to hear your comments.\nIf there's a problem, we're really sorry, but please let us know by filling out the details below and we'll try our best to fix it!\nDevice: \nOS Version:\nPlease describe the issue in as much detail as you can: \n\n\nThanks very much for your help!\nNeon Play";
		
		email.mailAddress = string.Empty;
		email.subject = "Play Traffic Panic London for iPhone/iPad!";
		email.body = "Control traffic or cause panic!\nTraffic Panic London brings you even more decision-making destruction. Will you save the traffic or cause massive collisions across London and New York?\n\nAvailable now on iPhone and iPad:\nhttp://links.example/game-ios \nLike - http://www.facebook.com/examplegame\nFollow - http://www.twitter.com/examplestudio\n";
		
		email.androidSubject = "Play Traffic Panic London for Android";
		// The Android body joins three pieces, and the middle one is picked by market when the
		// constructor runs. The string is built once, so it does not follow later changes to the
		// market.
		email.androidBody = "Control traffic or cause panic!\n\nTraffic Panic London brings you even more decision-making destruction. Will you save the traffic or cause massive collisions across London and New York?\n\nAvailable now on all Android devices:\n\n" + 
			(AppController.Instance.GetMarket == AppController.Market.Google ? "http://links.example/game-google \n\n" : "links.example/game-amazon \n\n") + "Like - http://www.facebook.com/examplegame\nFollow - http://www.twitter.com/examplestudio\n";
		
		twitter.URL = "http://twitter.com/#!/examplestudio";
		twitter.tweetSheetUnsupportedTitle = "Update required";
		twitter.tweetSheetUnsupportedBody = "Please update your iOS to 5.0 or above to tweet.";
		twitter.notLoggedInTitle = "Sign-in Required";
		twitter.notLoggedInBody = "Please sign-in to a Twitter account in the Settings app to access this feature.";
		// Android statuses end with the link picked by market, while the iOS statuses end with the
		// single iOS link.
		twitter.androidMenuStatus = "I'm causing utter carnage in the explosive Android game #TrafficPanicLondon! Get it here - " + (AppController.Instance.GetMarket == AppController.Market.Google ? "http://links.example/game-google" : "links.example/game-amazon");
		twitter.menuStatus = "I'm causing utter carnage in the explosive iPhone/iPad game #TrafficPanicLondon! Get it here - http://links.example/game-ios";
		twitter.menuImageLink = "https://cdn.studio.example/tp4_icon_114.png";
		
		twitter.androidHiScoreStatus = "I scored {0} in #TrafficPanicLondon! Play now on Android - " + (AppController.Instance.GetMarket == AppController.Market.Google ? "http://links.example/game-google" : "links.example/game-amazon");
		twitter.hiScoreStatus = "I scored {0} in #TrafficPanicLondon! Play now on iPhone/iPad - http://links.example/game-ios";
		twitter.hiScoreImageLink = "https://cdn.studio.example/tp4_icon_114.png";
		
		// The damage value in {0} sits directly before the currency text with no space between
		// them, so any number formatting must come with the value itself.
		twitter.androidHiDamageStatus = "I caused {0}GBP worth of damage in #TrafficPanicLondon! Play on Android - " + (AppController.Instance.GetMarket == AppController.Market.Google ? "http://links.example/game-google" : "links.example/game-amazon");
		twitter.hiDamageStatus = "I caused {0}GBP worth of damage in #TrafficPanicLondon! Play on iPhone/iPad - http://links.example/game-ios";
		twitter.hiDamageImageLink = "https://cdn.studio.example/tp4_icon_114.png";
		
		twitter.androidMissionStatus = "I completed the '{0}' mission in #TrafficPanicLondon. Play now on Android for free - " + (AppController.Instance.GetMarket == AppController.Market.Google ? "http://links.example/game-google" : "links.example/game-amazon");
		twitter.missionStatus = "I completed the '{0}' mission in #TrafficPanicLondon. Play now on iPhone/iPad for free - http://links.example/game-ios";
		
		facebook.URL = "http://www.facebook.com/examplegame";
		facebook.gameLink = "http://links.example/game-ios";
		// androidGameLink holds only the link picked by market, with no text around it.
		facebook.androidGameLink = (AppController.Instance.GetMarket == AppController.Market.Google ? "http://links.example/game-google" : "links.example/game-amazon");
		facebook.menuImageLink = "https://cdn.studio.example/tp4_icon_114.png";
		facebook.menuTitle = "I'm addicted to Traffic Panic London for iPhone/iPad";
		facebook.menuBody = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London and New York! Available now for iPhone and iPad.";
		
		facebook.androidMenuTitle = "I'm addicted to Traffic Panic London for Android";
		facebook.androidMenuBody = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London and New York! Available now for Android.";
		
		facebook.hiScoreImageLink = "https://cdn.studio.example/tp4_icon_114.png";
		facebook.hiScoreTitle = "I scored {0} in Traffic Panic London!";
		facebook.hiScoreBody = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London and New York! Available now for iPhone and iPad.";
		// The Android score, damage and mission bodies mention one city, while the matching iOS
		// bodies mention two.
		facebook.androidHiScoreBody = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! Available now for Android.";
		
		facebook.hiDamageImageLink = "https://cdn.studio.example/tp4_icon_114.png";
		facebook.hiDamageTitle = "I caused {0}GBP worth of damage in Traffic Panic London!";
		facebook.hiDamageBody = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London and New York! Available now for iPhone and iPad.";
		facebook.androidHiDamageBody = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! Available now for Android.";
		
		facebook.missionTitle = "I just completed the {0} Mission in Traffic Panic London!";
		facebook.missionStatus = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London and New York! Available now for iPhone and iPad.";
		facebook.androidMissionStatus = "Traffic Panic London brings you even more decision-making destruction! Will you safely pass the traffic across the busy junction? Or cause chaos for the commuters of London! Available now for Android.";
					
		internet.cannotConnect_Title = "No Connection";
		internet.cannotConnect_Body = " Please connect to the internet to enable this feature.";

		hiscore.popupScoreDescription = "Congratulations, you've got a new high score!";
		// The damage description has four line breaks in a row between its two sentences.
		hiscore.popupDamageDescription = "Nice! You caused utter carnage, earning a new damage hi-score of:\n\n\n\nShare this amazing score?";
	}


	#endregion
	
	
	#region Public Properties
	
	/// <summary>
	/// Each getter returns its struct by value, so the caller gets a copy, and assigning to that
	/// copy's fields leaves the stored text unchanged.
	/// </summary>
	public Feedback GetFeedback
	{
		get
		{
			return this.feedback;
		}
	}
	
	public ShareEmail GetEmail
	{
		get
		{
			return this.email;
		}
	}
	
	public ShareTwitter GetTwitter
	{
		get
		{
			return this.twitter;
		}
	}
	
	public ShareFacebook GetFacebook
	{
		get
		{
			return this.facebook;
		}
	}
	
	public Internet GetInternet
	{
		get
		{
			return this.internet;
		}
	}
	
	public Hiscore GetHiscore
	{
		get
		{
			return this.hiscore;
		}
	}
	
	#endregion
}
