/*
 * Fills a popup's title and description each time Evaluate runs: a random fact is shown first, and
 * then, on roughly half the calls, it may be replaced by a prompt about Tap Bombs or about shop
 * items. Awake builds every message list once. Evaluate reads those lists along with the bomb
 * count from PowerupManager, the shop list from ShopItemHandler and the player's coins from
 * CurrencyManager. When an item prompt is chosen, SetShop points ShopListController at that item's
 * entry. Every call ends by shrinking the title until it fits the width limit.
 */
using System.Collections.Generic;
using DallaVo;
using UnityEngine;

public class DropDownController : MonoBehaviour
{
	/// <summary>
	/// RandomFact shows one of these under the fixed title "FACT...", and each Evaluate starts from
	/// it.
	/// </summary>
	private List<string> facts;
	/// <summary>
	/// Exclamation titles used only for shop item prompts; they are upper-cased when shown.
	/// </summary>
	private List<string> remarks_titles;

	/// <summary>
	/// Used with the "NO BOMBS!" title when no uses are left.
	/// </summary>
	private List<string> bombs_zero;
	/// <summary>
	/// Its {0} takes the remaining use count.
	/// </summary>
	private List<string> bombs_xLeft;
	/// <summary>
	/// Default description for every bomb prompt, kept when the more specific message is not
	/// rolled.
	/// </summary>
	private List<string> bombs_generic;

	/// <summary>
	/// {0} takes the coin gap, already formatted with thousands separators, and {1} takes the
	/// item's presentable name.
	/// </summary>
	private List<string> items_close;

    [SerializeField]
    private SpriteText txt_title;
	/// <summary>
	/// The title's designed character size, which each Evaluate restores before shrinking.
	/// </summary>
	private float titleSize;
	[SerializeField]
    private SpriteText txt_description;
 
	void Awake () 
	{
		// Must be read before Evaluate ever shrinks the title, or a shrunken size would become the
		// starting point.
		titleSize = txt_title.characterSize;
		facts = new List<string>();
		
		facts.Add("Did you know that Buckingham Palace has 1,514 doors and 760 windows");

		facts.Add("80,000 umbrellas are lost a year in the London Underground. Have you unlocked the Tourist level yet?");

		facts.Add("The London Eye receives more visitors a year than the Taj Mahal & the Great Pyramids of Giza"); 
		
		facts.Add("Did you know that Big Ben is actually the name of the bell, not the tower?");

		facts.Add("London Eye pods travel at just 26cm per second - twice as fast as a tortoise sprinting!");

		facts.Add("The London Eye can carry 800 people each rotation, comparable to 11 London Buses");

		facts.Add("There are over 20,000 licensed taxis in London. Have you unlocked the taxi yet?");

		facts.Add("35 million pedestrians walk through Piccadilly Circus every year.");
		
		facts.Add("Battersea Power Station was designed by the same man who designed the red telephone box!");
		
		facts.Add("For 163 years, Nelson's Column was thought to be a full 6 metres taller than it really is.");
		
		facts.Add("London covers an area of 609 square miles; some places in London are as far as 30 miles from the city centre.");
		
		facts.Add("In 1666 the Great fire of London started in a bakery in Pudding Lane and wiped out most of the city.");
		
		facts.Add("The London Underground opened in 1863, and has since expanded to 253 miles of track.");
		
		facts.Add("Marble Arch was originally built as the entrance to Buckingham Palace, but it was never used.");
		
		facts.Add("In medieval England, animals were tried in & punished for damages inflicted on people or properties.");
		
		facts.Add("London has had many names over the years, including: Londonium, Ludenwic and Ludenburg."); 
		
		facts.Add("The London Underground actually has more than half of its tracks above the ground!");
		
		facts.Add("Buses have run in London since 1829, although back then they were powered by horses.");
		
		facts.Add("London is formed by two ancient cities - the City of London and the City of Westminster.");
		
		facts.Add("The world's first weather forecast was issued from Greenwich Royal Observatory in 1848.");
		
		facts.Add("The Millennium Dome (the O2) is the largest dome and the largest single roofed structure in the world!");
		
		facts.Add("During the Blitz, London was bombed by the Luftwaffe for 57 consecutive nights.");
		
		facts.Add("Did you know there are over 30 bridges that cross the River Thames?");
		
		facts.Add("Placing a stamp bearing the Queen's head upside down on an envelope is considered as act of treason.");
		
		facts.Add("Did you know all wild deer, swans and bears in England are the property of the royal family?");
		
		facts.Add("If a whale is found on the British coast the King can claim the head and the Queen has a legal right to the tail!");
		
		facts.Add("Oliver Cromwell banned people from eating mince pies at Christmas in the 17th Century.");
		
		facts.Add("The British eat twice as many baked beans per head as Americans do. Windy!");
		
		facts.Add("There are over 30,000 people called John Smith in Britain.");
		
		facts.Add("In 1945, some starlings landed on the minute hand of Big Ben and put the time back by five minutes!");
		
		facts.Add("The London Underground is the longest system in the world.");
		
		remarks_titles = new List<string>();
		
		remarks_titles.Add("Amazing!");
		remarks_titles.Add("Awesome!");
		remarks_titles.Add("Blimey!");
		remarks_titles.Add("Brilliant!");
		remarks_titles.Add("Cor' blimey!");
		remarks_titles.Add("Crikey!");
		remarks_titles.Add("Fantastic!");
		remarks_titles.Add("Good job!");
		remarks_titles.Add("Jolly good!");
		remarks_titles.Add("Nice one!");
		remarks_titles.Add("Pip-pip!");
		remarks_titles.Add("Sweet!");
		remarks_titles.Add("Wowzers!");
		
		
		bombs_zero = new List<string>();
		
		bombs_zero.Add("You've run out of Tap Bombs! Why not refill, so you don't miss out on all the fun!");
		bombs_zero.Add("You're out of Tap Bombs! Isn't it time you got some more to cause big carnage");
		
		bombs_xLeft = new List<string>();
		
		bombs_xLeft.Add("You've only got {0} Tap Bombs left! Why not refill so you don't run out!");
		
		bombs_generic = new List<string>();
		
		bombs_generic.Add("Don't you like using Tap Bombs?! Get some more to increase your fun!");
		bombs_generic.Add("Don't forget that using Tap Bombs causes huge damage and earns more Coins!");
		
		
		items_close = new List<string>();
		
		items_close.Add("You're only {0} Coins away from unlocking the {1}!");
		items_close.Add("So close, you're only {0} away from unlocking the {1}!");
	}

	/// <summary>
	/// Random.Range with ints excludes its upper bound, so Range(0, 101) gives 0 to 100 and "&lt;
	/// 51" passes 51 of 101 values. The later "&lt; 21" and "&lt; 76" checks likewise pass 21 and
	/// 76 of 101.
	/// </summary>
	public void Evaluate()
	{
		RandomFact();
		
		var remarkTitle = string.Empty;
		var remarkDesc = string.Empty;

		if (UnityEngine.Random.Range(0, 101) < 51)
		{
			// Bomb prompts are skipped while PowerupManager reports unlimited taps; otherwise this
			// branch is taken about a fifth of the time.
			if (UnityEngine.Random.Range(0, 101) < 21 && PowerupManager.Instance.UnlimitedTaps == false) 
			{
				remarkTitle = "GET BOMBS!";
				
				// Set first so the bomb branch always ends with a description, even when the more
				// specific roll below fails.
				remarkDesc = bombs_generic[UnityEngine.Random.Range(0, bombs_generic.Count)];
				
				// With zero uses the title becomes "NO BOMBS!". With 1 to 50 uses it stays "GET
				// BOMBS!" and may name the count, and above 50 the generic text stays.
				if (PowerupManager.Instance.GetUses() == 0)
				{
					remarkTitle = "NO BOMBS!";

					if (UnityEngine.Random.Range(0, 101) < 76)
					{
						remarkDesc = bombs_zero[UnityEngine.Random.Range(0, bombs_zero.Count)];	
					}
				}
				else if (PowerupManager.Instance.GetUses() <= 50)
				{
					remarkTitle = "GET BOMBS!";
					
					if (UnityEngine.Random.Range(0, 101) < 76)
					{
						// For example, 12 uses gives "You've only got 12 Tap Bombs left! ...".
						remarkDesc =  string.Format(bombs_xLeft[UnityEngine.Random.Range(0, bombs_xLeft.Count)], PowerupManager.Instance.GetUses());
					}
				}
			}
			else 
			{
				// Walks the shop list in order, collecting locked items that have a price, and
				// stops at the first one the player cannot yet afford. So closeItems holds
				// affordable locked items followed by at most one unaffordable item at the end,
				// and closeToShopItem records whether that last one exists.
				var closeToShopItem = false;
				
				var closeItems = new List<ShopItemHandler.Item>();
				
				for (int i = 0; i < ShopItemHandler.Instance.ShopItems.Count; i++)
				{
					var item = ShopItemHandler.Instance.ShopItems[i];
					
					if (item.price > 0)
					{
						if (item.state == ShopItemHandler.Item.State.Locked)
						{
							closeItems.Add(item);
							
							if (item.price > CurrencyManager.GetCurrency())
							{
								closeToShopItem = true;
								break;
							}
						}
					}
				}
				
				// With no locked priced items the description stays empty, and the fact remains on
				// screen.
				if (closeItems.Count > 0) 
				{
					remarkTitle = remarks_titles[UnityEngine.Random.Range(0, remarks_titles.Count)];
					
					if (closeToShopItem == true) 
					{
						// Names the unaffordable last item and the coins still needed: with a
						// price of 5000 and 3800 coins held, {0} becomes "1,200".
						remarkDesc =  string.Format(items_close[UnityEngine.Random.Range(0, items_close.Count)], (closeItems[closeItems.Count - 1].price - CurrencyManager.GetCurrency()).ToString("N0"), closeItems[closeItems.Count - 1].presentableName);
						
						// If affordable items were collected before it, a coin flip may offer one
						// of those instead; Range(0, Count - 1) leaves out the last, unaffordable
						// item.
						if (closeItems.Count > 1)
						{
							if (UnityEngine.Random.Range(0, 101) < 51)
							{
								var randomItem = closeItems[UnityEngine.Random.Range(0, closeItems.Count - 1)];
								
								remarkDesc = string.Format("You can now unlock the {0}!", randomItem.presentableName);
								
								SetShop(randomItem);	
							}
						}
					}
					else 
					{
						// No unaffordable item was met, so every collected item can be bought and
						// any of them may be offered.
						var randomItem = closeItems[UnityEngine.Random.Range(0, closeItems.Count)];
						
						remarkDesc = string.Format("You can now unlock the {0}!", randomItem.presentableName);
						
						SetShop(randomItem);
					}
				}
			}
		
			// Only a non-empty description replaces the fact, so the title and text change
			// together.
			if (remarkDesc != string.Empty)
			{
				txt_title.Text = remarkTitle.ToUpper();
		    	txt_description.Text = remarkDesc;
			}
		}
		
		// Shrinks the title, from its first size, in steps of 0.1 until it fits within 261 units.
		txt_title.SetCharacterSize(titleSize);
		// Starting again from titleSize on each call lets a short title regain full size after a
		// long one was shrunk.
		while (txt_title.GetWidth(txt_title.Text) > 261)
		{
			txt_title.SetCharacterSize(txt_title.characterSize - 0.1f);
		}
	}

	/// <summary>
	/// Finds the item's shop entry among the vehicle or city prefabs, matching by vehicle type or
	/// level type. It stores that entry's index as the snapped item and switches ShopListController
	/// to that shop. Prefabs without a UIScript_ShopItem child are passed over, and if nothing
	/// matches the shop is left as it was.
	/// </summary>
	void SetShop(ShopItemHandler.Item item)
	{
		if (item.category == ShopItemHandler.Item.Category.Vehicle)
		{
			for (int i = 0; i < ShopListController.Instance.VehicleItemPrefabs.Count; i++)
			{
				var uiShopItem = ShopListController.Instance.VehicleItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();
				
				if (uiShopItem != null) 
				{
					if (uiShopItem.VehicleType == item.vehicleType)
					{
						ShopListController.Instance.vehicleSnappedItem = i;
						ShopListController.Instance.ChangeShop(ShopListController.ShopType.Vehicle);
						break;
					} 
				}
			}
		}
		else 
		{
			for (int i = 0; i < ShopListController.Instance.CityItemPrefabs.Count; i++)
			{
				var uiShopItem = ShopListController.Instance.CityItemPrefabs[i].GetComponentInChildren<UIScript_ShopItem>();
				
				if (uiShopItem != null) 
				{
					if (uiShopItem.LevelType == item.levelType)
					{
						ShopListController.Instance.citySnappedItem = i;
						ShopListController.Instance.ChangeShop(ShopListController.ShopType.City);
						break;
					} 
				}
			}
		}
	}

    /// <summary>
    /// The title is fixed; only the description is picked at random.
    /// </summary>
    void RandomFact()
    {
		txt_title.Text = "FACT...";
    	txt_description.Text = facts[UnityEngine.Random.Range(0, facts.Count)];
	}
}
