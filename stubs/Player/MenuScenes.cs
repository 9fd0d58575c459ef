// Stand-in for the game's menu scenes and their UI prefabs (landing, menu, popup, UI blocker), built
// in code in their plainest form: the objects and components the menu scripts look up, with the
// tags, names and field values they need, and blank placeholders for art.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Levels = ShopItemHandler.Levels;

namespace Player
{
	public static partial class Scenes
	{
		static partial void RegisterMenus() { Menus.Register(); }
	}

	public static class Menus
	{
		public static readonly string[] Scenes = { "Menu_Traditional", "Menu_Classic", "Menu_Historic", "Menu_Tourist" };

		public static void Register()
		{
			foreach (string scene in Scenes)
			{
				// Substring(5) drops "Menu_", so "Menu_Classic" builds a scene whose city object
				// is "ClassicCity".
				string city = scene.Substring(5);
				Host.RegisterScene(scene, () => Menu(city));
			}
			Host.RegisterAsset("UI/Landing/Lorez/LorezLanding", LorezLanding);
			Host.RegisterAsset("UI/Menu/Lorez/LorezMenu", LorezMenu);
			Host.RegisterAsset("UI/Popup/Lorez/LorezPopup", LorezPopup);
			Host.RegisterAsset("UI/UiBlocker", () => { GameObject g = Build.Obj("UiBlocker"); g.AddComponent<BoxCollider>(); return g; });
		}

		// A menu scene: the city behind the menu, the animated menu camera, the menu audio, the
		// persistent managers, and the two UILoad objects that bring in the landing and the menu UI.
		static void Menu(string city)
		{
			Build.Obj(city + "City");
			GameObject rig = Build.Obj("MenuCamera", null, "MenuCameraAnim");
			rig.AddComponent<Animation>().clip = (AnimationClip)Build.Art(typeof(AnimationClip), "MenuCamera");
			CameraController cc = Build.Obj("CameraController").AddComponent<CameraController>();
			cc.cameraList = new List<Camera> { Build.Child<Camera>(rig.transform, "Main Camera", "MainCamera") };
			cc.collisionCube = Build.Child<MeshRenderer>(cc.transform, "CollisionCube").gameObject;
			cc.collisionCube.AddComponent<CollisionCube>();
			Controller_Menu audio = Build.Fill(Build.Obj("MenuAudio").AddComponent<Controller_Menu>());
			foreach (AudioSource a in audio.GetComponentsInChildren<AudioSource>(true)) a.clip = (AudioClip)Build.Art(typeof(AudioClip), a.name);
			foreach (Type t in new[] { typeof(AppController), typeof(ADManager), typeof(PurchaseManager), typeof(SocialNetworkingManager) })
				Build.Obj(t.Name).AddComponent(t);
			Build.Set(Build.Obj("LandingUI").AddComponent<UILoad>(), "TypeToLoad", UILoad.Type.Landing);
			Build.Set(Build.Obj("MenuUI").AddComponent<UILoad>(), "TypeToLoad", UILoad.Type.Menu);
		}

		// The landing art shown while the menu UI wakes; UIController_Menu removes it by its tag.
		static GameObject LorezLanding()
		{
			GameObject g = Build.Obj("LorezLanding", null, "Landing");
			Build.Child<PackedSprite>(g.transform, "LandingArt");
			return g;
		}

		static T On<T>(Transform parent, string name, bool active = true) where T : Component
		{
			T c = Build.Child<T>(parent, name);
			c.gameObject.SetActive(active);
			return c;
		}

		static UIPanel Panel(Transform parent, string name, bool active = false) { return On<UIPanel>(parent, name, active); }

		static SpriteText Text(Transform parent, string name, EnableHelper.Type? helper = null)
		{
			SpriteText t = Build.Child<SpriteText>(parent, name);
			if (helper.HasValue) t.gameObject.AddComponent<EnableHelper>().type = helper.Value;
			return t;
		}

		static GameObject Helped(Transform parent, string name, EnableHelper.Type helper)
		{
			GameObject g = Build.Obj(name, parent);
			g.AddComponent<EnableHelper>().type = helper;
			return g;
		}

		// The menu UI: the panel manager with the Menu, Options, Shop, Money and Missions panels, the
		// landing panels, the loading panel, the drop-down banner and the menu scripts on the root.
		static GameObject LorezMenu()
		{
			GameObject root = Build.Obj("LorezMenu");
			Transform r = root.transform;
			MenuNav nav = root.AddComponent<MenuNav>();
			UIController_Menu ui = root.AddComponent<UIController_Menu>();
			UIScript_Menu script = root.AddComponent<UIScript_Menu>();
			Camera uiCamera = Build.Child<Camera>(r, "UICamera");
			uiCamera.orthographic = true;
			uiCamera.orthographicSize = 320;

			GameObject panels = Build.Obj("Panels", r);
			UIPanelManager pm = panels.AddComponent<UIPanelManager>();
			InitialMenuPanelController init = panels.AddComponent<InitialMenuPanelController>();
			panels.AddComponent<AndroidMenuBack>();
			Transform p = panels.transform;
			UIPanel landing = Panel(p, "Landing"), menu = Panel(p, "Menu"), options = Panel(p, "Options"), shop = Panel(p, "Shop", true),
				money = Panel(p, "Money"), missions = Panel(p, "Missions");
			Build.Set(Build.Set(Build.Set(Build.Set(init, "landingPanel", landing), "mainPanel", menu), "shopPanel", shop), "creditsPanel", money);

			Text(menu.transform, "MoreGames", EnableHelper.Type.More_Games_Text);
			Build.Buttons(menu.transform, script, "PlayGame", "BringInOptions", "BringInMissions", "BringInShopFromMenu", "OpenLeaderboards", "OpenPC", "MoreGamesMenu", "BonusPressed");
			Text(Build.Obj("AffordableBadge", menu.transform).transform, "AffordableItems", EnableHelper.Type.Affordable_Shop_Items);

			UIButton soundOn = Build.Button(options.transform, "SoundOn", script, "Sound"), soundOff = Build.Button(options.transform, "SoundOff", script, "Sound");
			Build.Buttons(options.transform, script, "BringInMenuFromOptions", "Feedback", "Review", "ShareEmail", "ShareFacebook", "ShareTwitter", "RestoreTransactions", "MoreGamesOptions");
			soundOn.gameObject.AddComponent<EnableHelper>().type = EnableHelper.Type.SoundOn;
			soundOff.gameObject.AddComponent<EnableHelper>().type = EnableHelper.Type.SoundOff;
			Helped(options.transform, "Facebook", EnableHelper.Type.Menu_Facebook);
			Helped(options.transform, "Twitter", EnableHelper.Type.Menu_Twitter);

			ShopList(shop.transform, ui, script);
			UIPanel unlock = Panel(shop.transform, "Unlock", true);
			Build.Buttons(unlock.transform, unlock.gameObject.AddComponent<UIScript_IAP>(), "UnlockAll", "UnlockAllWithTap");
			Build.Buttons(unlock.transform, script, "DismissUnlock");
			Build.Fill(unlock.gameObject.AddComponent<UnlockController>());
			UIButton unlockAll = Build.Button(shop.transform, "UnlockAllButton", script, "BringInUnlock");
			unlockAll.gameObject.AddComponent<EnableHelper>().type = EnableHelper.Type.Shop_UnlockAll;

			CoinPacks(money.transform);
			Build.Buttons(money.transform, script, "BringInShopFromCredits");
			SpriteText coins = Text(money.transform, "CoinShopBalance", EnableHelper.Type.MONEY);
			money.gameObject.AddComponent<MoneyController>().currencyTxt = coins;

			for (int i = 0; i < 3; i++) Mission(missions.transform, i);
			Build.Buttons(missions.transform, script, "BringInMenuFromMissions");

			UIPanel loading = Panel(r, "Loading");
			Build.Child<PackedSprite>(loading.transform, "LoadingBar").gameObject.AddComponent<AnimatedLoadingBar>();
			UIPanel leftLogo = Panel(landing.transform, "LeftLogo"), rightLogo = Panel(landing.transform, "RightLogo"), start = Panel(landing.transform, "Start");
			Build.Buttons(start.transform, script, "StartMenu");
			GameObject dropDown = Build.Obj("DropDown", r);
			dropDown.transform.position = new Vector3(0, 1000, 0);
			DropDownController dd = dropDown.AddComponent<DropDownController>();
			Build.Buttons(dropDown.transform, script, "DismissDropDown");
			Build.Set(Build.Set(dd, "txt_title", Build.Child<SpriteText>(dropDown.transform, "DropDownTitle")), "txt_description", Build.Child<SpriteText>(dropDown.transform, "DropDownText"));

			object[] navFields = {
				"pm", pm, "menuPanel", menu, "optionsPanel", options, "shopPanel", shop, "loadingPanel", loading, "moneyPanel", money,
				"missionsPanel", missions, "unlockPanel", unlock, "landing_tyreTopPanel", Panel(r, "TyreTop"), "landing_tyreBottomPanel", Panel(r, "TyreBottom"),
				"landing_leftLogoPanel", leftLogo, "landing_rightLogoPanel", rightLogo, "landing_startPanel", start,
				"landing_gameVersion", Panel(r, "GameVersion"), "go_dropDown", dropDown, "backgroundSprite", Build.Child<Sprite>(r, "Background"),
				"Landing_LoadSprites", new List<PackedSprite> { Build.Child<PackedSprite>(r, "LoadingArt") } };
			for (int i = 0; i < navFields.Length; i += 2) Build.Set(nav, (string)navFields[i], navFields[i + 1]);

			object[] uiFields = {
				"uiCamera", uiCamera, "uiManager", Build.Child<UIManager>(r, "UIManager"), "go_soundOn", soundOn.gameObject, "go_soundOff", soundOff.gameObject,
				"go_unlockAllButton", unlockAll.gameObject, "creditsCurrencyText", coins };
			for (int i = 0; i < uiFields.Length; i += 2) Build.Set(ui, (string)uiFields[i], uiFields[i + 1]);
			return root;
		}

		// The shop: the scroll list with its vehicle, city and bomb items, the tabs, the arrows and the
		// balance on its own currency panel.
		static void ShopList(Transform shop, UIController_Menu ui, UIScript_Menu script)
		{
			Build.Buttons(shop, script, "BringInMenuBackwards", "BringInCredits", "GetBombs");
			GameObject g = Build.Obj("ShopList", shop);
			g.AddComponent<UIScrollList>();
			ShopListController list = g.AddComponent<ShopListController>();
			UIPanel currency = Panel(shop, "Currency");
			ui.ShopCurrencyText = Text(currency.transform, "ShopBalance", EnableHelper.Type.MONEY);
			Build.Set(ui, "tabHighlight", Build.Child<PackedSprite>(shop, "TabHighlight"));
			PackedSprite bombsTab = Tab(shop, "BombsTab", script, "BringInBomb");
			Text(Build.Obj("BombAlert", bombsTab.transform).transform, "BombCount", EnableHelper.Type.Bomb_Alert);

			List<GameObject> vehicles = Vehicles.Sold.OrderBy(v => ShopPrices.GetVehiclePrice(v, false))
				.Select(v => Item<UIScript_VehicleShopItem>(v.ToString(), ShopPrices.GetVehiclePrice(v, false) == 0, s => s.VehicleType = v)).ToList();
			List<GameObject> cities = new[] { Levels.RandomLevel, Levels.Traditional, Levels.Classic, Levels.Historic, Levels.Tourist }
				.Select(l => Item<UIScript_LevelShopItem>(l.ToString(), ShopPrices.GetLevelPrice(l, false) == 0, s => s.LevelType = l)).ToList();
			cities.Add(Bought("AllLevels", "UnlockLevels"));
			List<GameObject> bombs = new[] { "Bombs500", "Bombs2500", "BombsUnlimited" }.Select((b, i) => Bought(b, new[] { "TapsplosionOne", "TapsplosionTwo", "TapsplosionThree" }[i])).ToList();

			object[] fields = {
				"vehicleItemPrefabs", vehicles, "cityItemPrefabs", cities, "bombItemPrefabs", bombs, "panel_currency", currency,
				"PS_vehiclesTab", Tab(shop, "VehiclesTab", script, "BringInVehicle"), "PS_scenesTab", Tab(shop, "ScenesTab", script, "BringInCity"), "PS_bombsTab", bombsTab,
				"left", Build.Child<UIActionBtn>(shop, "Left"), "right", Build.Child<UIActionBtn>(shop, "Right") };
			for (int i = 0; i < fields.Length; i += 2) Build.Set(list, (string)fields[i], fields[i + 1]);
			Build.Fill(list);
		}

		// A shop tab: its sprite, and the button on it that changes the list.
		static PackedSprite Tab(Transform shop, string name, UIScript_Menu script, string method)
		{
			PackedSprite tab = Build.Child<PackedSprite>(shop, name);
			Build.Button(tab.transform, "Btn_" + name, script, method);
			return tab;
		}

		// The coin packs: buttons that buy them through the store, as the coin shop has them.
		public static void CoinPacks(Transform parent)
		{
			Build.Buttons(parent, parent.gameObject.AddComponent<UIScript_IAP>(), "CreditsOne", "CreditsTwo", "CreditsThree", "CreditsFour", "CreditsFive");
		}

		// A shop item prefab: locked and unlocked parts, the price on the locked part unless it is free.
		static GameObject Item<T>(string name, bool free, Action<T> set) where T : UIScript_ShopItem
		{
			GameObject g = Build.Obj(name);
			T s = g.AddComponent<T>();
			set(s);
			s.lockedParent = Helped(g.transform, "Locked", EnableHelper.Type.Locked_Shop_Parent);
			s.unlockedParent = Helped(g.transform, "Unlocked", EnableHelper.Type.Unlocked_Shop_Parent);
			if (!free) s.priceText = Text(s.lockedParent.transform, name + " Price");
			s.socialText = Text(s.lockedParent.transform, name + " Social");
			s.iapText = Text(s.lockedParent.transform, name + " IAP");
			s.selectionText = Text(s.unlockedParent.transform, name + " Selection");
			s.selectionSprite = Build.Child<PackedSprite>(s.unlockedParent.transform, "SelectionSprite");
			Build.Buttons(g.transform, s, "Click_Main");
			if (!free) Build.Buttons(s.lockedParent.transform, s, "Click_Credits");
			return g;
		}

		// A store item prefab bought through the store: its button calls UIScript_IAP.
		static GameObject Bought(string name, string method)
		{
			GameObject g = Build.Obj(name);
			Build.Buttons(g.transform, g.AddComponent<UIScript_IAP>(), method);
			return g;
		}

		// A mission panel of the Missions screen: its panel and background, and the handler of slot i.
		static void Mission(Transform missions, int i)
		{
			UIPanel panel = Panel(missions, "Mission" + (i + 1), true);
			panel.gameObject.AddComponent<PackedSprite>();
			MissionHandler h = Build.Child<MissionHandler>(panel.transform, "MissionHandler" + (i + 1));
			SpriteText description = Text(h.transform, "Mission" + (i + 1) + " Description");
			description.characterSize = 20;
			description.maxWidth = 450;
			Build.Set(Build.Set(Build.Set(h, "zeroIndex", i), "title", Text(h.transform, "Mission" + (i + 1) + " Title")), "description", description);
			Games.MissionButtons(Build.Fill(h));
		}

		// The popup: one panel whose PopupController shows the standard, hiscore, offer, currency or
		// reward layout or the video limit's message, each part and button under the parent that the
		// code shows or hides.
		static GameObject LorezPopup()
		{
			GameObject g = Build.Obj("LorezPopup");
			g.AddComponent<UIPanel>().deactivateOnDismiss = false;	// it fades out until PopupManager destroys it
			PopupController c = g.AddComponent<PopupController>();
			Transform std = Part(c, g.transform, "standardParent", "title", "fullDescription", "quaterDescription", "halfDescription", "iconImage", "exitButton");
			Part(c, std, "leftButton", "leftButtonText", "leftButtonHelveticaText");
			Part(c, std, "rightButton", "rightButtonText", "rightButtonHelveticaText");
			Transform image = Build.Obj("MainImage", std).transform;
			Part(c, image, "mainImage");
			Part(c, image, "mainImageText");
			Part(c, g.transform, "hiscoreParent", "hiDescriptionText", "hiScoreText");
			Part(c, g.transform, "currencyParent", "txt_moneyOne", "txt_moneyTwo", "txt_moneyThree", "txt_moneyFour", "txt_moneyFive");
			Transform offers = Part(c, g.transform, "offersParent", "shopImageOne", "shopImageTwo", "shopImageThree", "offers_wasText", "offers_nowText",
				"offers_leftButtonText", "offers_rightButtonText", "ps_offersWasStrike");
			Part(c, offers, "offers_missionTextParent", "offers_missionText");
			Part(c, offers, "offers_hiscoreTextParent", "offers_hiscoreText");
			Part(c, offers, "offers_randomTextParent", "offers_randomText");
			c.multiplierBonusPopup = Layout<PopupRewards>(c, "MultiplierBonusPopup", "GetBonus", "ExtendBonus", "ReceivedBonus");
			c.bombsPopup = Layout<PopupBombs>(c, "BombsPopup", "GetBombs", "ReceivedBombs");
			Build.Set(c.bombsPopup, "getBombsDescriptionText", Build.Child<SpriteText>(c.bombsPopup.transform.Find("GetBombs"), "GetBombsDescription"));
			SpriteText received = Build.Child<SpriteText>(c.bombsPopup.transform.Find("ReceivedBombs"), "ReceivedBombsDescription");
			received.text = "{0} TAP BOMBS";
			Build.Set(c.bombsPopup, "receivedBombsDescriptionText", received);
			Build.Fill(c);
			foreach (string[] b in new[] { new[] { "leftButton", "LeftButtonLogic" }, new[] { "rightButton", "RightButtonLogic" }, new[] { "exitButton", "ExitButtonLogic" } })
				Build.Wire(((GameObject)Build.Get(c, b[0])).AddComponent<UIButton>(), c, b[1]);
			Build.Buttons(((GameObject)Build.Get(c, "hiscoreParent")).transform, c, "Facebook", "Twitter");
			Build.Button(offers, "OffersLeftButton", c, "LeftButtonLogic");
			Build.Button(offers, "OffersRightButton", c, "RightButtonLogic");
			Build.Button(offers, "OffersExitButton", c, "ExitButtonLogic");
			Build.Button(c.tooManyVideoViewsObject.transform, "CloseButton", c, "InstantlyDismiss");
			CoinPacks(((GameObject)Build.Get(c, "currencyParent")).transform);
			return g;
		}

		// Makes the popup's serialized part head under parent and the named parts under it; returns head's transform.
		static Transform Part(PopupController c, Transform parent, string head, params string[] parts)
		{
			Transform h = null;
			foreach (string f in new[] { head }.Concat(parts))
			{
				UnityEngine.Object o = Build.Make(Build.Field(typeof(PopupController), f).FieldType, f, h ?? parent);
				Build.Set(c, f, o);
				if (h == null) h = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			}
			return h;
		}

		static T Layout<T>(PopupController c, string name, params string[] modes) where T : BasePopupLayout
		{
			T l = Build.Child<T>(c.transform, name);
			Build.Set(l, "popupController", c);
			Build.Set(l, "displayModeElements", modes.Select(m => Build.Button(Build.Obj(m, l.transform).transform, "Confirm", l, "OnConfirm").transform.parent.gameObject).ToArray());
			Build.Set(l, "closeButtonObject", Build.Button(l.transform, "Close", l, "CancelPressed").gameObject);
			return l;
		}
	}
}
