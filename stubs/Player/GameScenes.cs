// Stand-in for the game's Unity game scenes and their prefabs, built in code in their plainest form:
// a junction of two player lanes and two cross-traffic lanes, traffic lights, the cameras, the game UI
// prefab and the placeholder textures the vehicles load (vehicle prefabs: Vehicles.cs; streets: Streets.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static partial class Scenes
	{
		static partial void RegisterGames() { Games.Register(); }
	}

	public static class Games
	{
		const float LaneLength = 120, StopPoint = 56, Stopping = 2;

		public static void Register()
		{
			foreach (ShopItemHandler.Levels l in Enum.GetValues(typeof(ShopItemHandler.Levels)))
				if (l != ShopItemHandler.Levels.RandomLevel && l != ShopItemHandler.Levels.MAX)
					Host.RegisterScene("Game_" + l, () => Game(l));
			Host.RegisterAsset("UI/Game/Lorez/LorezGame", GameUi);
			Vehicles.Register();
			foreach (string c in new[] { "Green", "Blue" })
				Host.RegisterAsset("Vehicles/AlternateTextures/miniDiffuse" + c, () => Build.Art(typeof(Texture2D), "miniDiffuse" + c));
		}

		internal static T Put<T>(string name, Vector3 at, Transform parent = null, string tag = null) where T : Component
		{
			T c = Build.Child<T>(parent, name, tag);
			c.transform.localPosition = at;
			return c;
		}

		// Children carrying a renderer: lights, wheels.
		internal static GameObject[] Lamps(Transform parent, string name, int n)
		{
			return Enumerable.Range(1, n).Select(i => Build.Child<MeshRenderer>(parent, name + i).gameObject).ToArray();
		}

		// A game scene: the junction at the origin, player lanes along x, cross traffic along z.
		static void Game(ShopItemHandler.Levels level)
		{
			GameManager gm = Build.Obj("GameManager").AddComponent<GameManager>();
			gm.gameObject.AddComponent<AudioSource>();
			Build.Set(gm, "level", level);
			gm.stoppingDistance = Stopping;
			gm.maxWaitTime = 5;
			gm.costPerDamage = 10;
			gm.accelerationSoundGeneral = new AudioClip[2];
			gm.explosions = new AudioClip[2];
			gm.allowedVehicles = Vehicles.Free.Select(Vehicles.Prefab).ToArray();
			Build.Set(gm, "vehicleControllers", Vehicles.Shop.Select(Vehicles.Prefab).ToArray());
			gm.lanes = new[]
			{
				Lane("Lane1", 1, true, new Vector3(0, 2, -3), 0),
				Lane("Lane2", 2, true, new Vector3(0, 2, 3), 180),
				Lane("CrossLane1", 3, false, new Vector3(-3, 2, 0), -90),
				Lane("CrossLane2", 4, false, new Vector3(3, 2, 0), 90),
			};
			Build.Set(gm, "trafficLights", new[] { Light("TrafficLight1", new Vector3(-6, 0, -6)), Light("TrafficLight2", new Vector3(6, 0, 6)) });
			Build.Fill(gm, "loadingPanel");

			Put<BoxCollider>("Ground", new Vector3(0, -1, 0), null, "Ground").size = new Vector3(400, 2, 400);
			BoxCollider zone = Put<BoxCollider>("EmergencyZone", new Vector3(0, 1, 0), null, "EmergencyCollider");
			zone.isTrigger = true;
			zone.size = new Vector3(40, 4, 12);

			// The main camera looks down on the junction; the matrix camera waits for slow motion.
			Camera main = Put<Camera>("Main Camera", new Vector3(0, 50, -45), null, "MainCamera");
			main.transform.rotation = Quaternion.LookRotation(-main.transform.position);
			main.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "CrashCamera" };
			main.gameObject.AddComponent<CameraShake>();
			main.gameObject.AddComponent<AudioListener>();
			CameraController cc = main.gameObject.AddComponent<CameraController>();
			cc.cameraList = new List<Camera>(new Camera[(int)CameraController.CameraId.CamEmpireState + 1]);
			cc.cameraList[0] = main;
			Camera matrix = Put<Camera>("CamMatrix", new Vector3(0, 20, -20));
			matrix.gameObject.AddComponent<CameraShake>();
			cc.cameraList[(int)CameraController.CameraId.CamMatrix] = matrix;
			cc.collisionCube = Put<MeshRenderer>("CollisionCube", Vector3.zero).gameObject;
			cc.collisionCube.AddComponent<CollisionCube>();

			SpecialEffectsManager fx = Build.Obj("SpecialEffectsManager").AddComponent<SpecialEffectsManager>();
			fx.explosionMask = -1;
			fx.firework = new GameObject[1];
			foreach (System.Reflection.FieldInfo f in typeof(SpecialEffectsManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
				f.SetValue(fx, Effect(f.Name));
			fx.firework[0] = Effect("firework");

			TouchHandler th = Build.Obj("TouchHandler").AddComponent<TouchHandler>();
			th.currentScene = TouchHandler.Scene.Game;
			Build.Fill(th);
			Build.Obj("MissionController").AddComponent<MissionController>();
			Streets.Game(level, cc);
			Build.Set(Build.Obj("UI").AddComponent<UILoad>(), "TypeToLoad", UILoad.Type.Game);
		}

		static LaneController Lane(string name, int index, bool player, Vector3 centre, float yaw)
		{
			LaneController l = Put<MeshRenderer>(name, centre).gameObject.AddComponent<LaneController>();
			l.transform.rotation = Quaternion.Euler(0, yaw, 0);
			l.transform.localScale = new Vector3(LaneLength, 1, 4);
			l.laneIndex = index;
			l.playerControlled = player;
			l.laneStopPoint = StopPoint;
			l.excludedVehicles = new VehicleController[0];
			return l;
		}

		static TrafficLight Light(string name, Vector3 at)
		{
			TrafficLight t = Put<TrafficLight>(name, at);
			Build.Set(t, "lightRenderer", Build.Child<MeshRenderer>(t.transform, "Lamp"));
			Build.Set(t, "additionalGoRenderers", Lamps(t.transform, "Go", 1).Select(g => g.GetComponent<Renderer>()).ToArray());
			Build.Set(t, "additionalStopRenderers", Lamps(t.transform, "Stop", 1).Select(g => g.GetComponent<Renderer>()).ToArray());
			return Build.Fill(t);
		}

		static GameObject Effect(string name) { return Host.MakeAsset(() => Build.Obj(name)); }

		// The game UI, placed by UILoad above the world: its orthographic camera sees one unit a pixel
		// and looks along z at the full-screen button tagged MainButton that changes the lights.
		static Object GameUi()
		{
			Transform root = Build.Obj("LorezGame").transform;
			UIScript_Game script = root.gameObject.AddComponent<UIScript_Game>();
			UIController_Game ui = root.gameObject.AddComponent<UIController_Game>();
			Camera cam = Put<Camera>("UICamera", new Vector3(0, 0, -100), root);
			cam.orthographic = true;
			cam.orthographicSize = Screen.height / 2f;
			Put<BoxCollider>("MainButton", Vector3.zero, root, "MainButton").size = new Vector3(Screen.width, Screen.height, 1);
			UIStateToggleBtn lights = Put<UIStateToggleBtn>("Btn_TrafficLights", new Vector3(560, -280, 0), root);
			lights.states = new[] { "Stop", "Go" };
			GameObject score = Build.Obj("ScoreBackground", root);
			GameObject cont = Build.Button(root, "Btn_Continue", script, "BringInGameOver").gameObject;
			cont.AddComponent<EnableHelper>().type = EnableHelper.Type.Game_Continue;
			Text(cont.transform, "Txt_Continue", "CONTINUE");
			SpriteText damage = Text(root, "Txt_Damage", "");
			damage.gameObject.AddComponent<DamageCounter>();
			Build.Set(damage.GetComponent<DamageCounter>(), "damageCount", damage);
			Build.Set(damage.GetComponent<DamageCounter>(), "animateSpeed", 2000f);
			AnimateUiIntoPlacedPosition slide = damage.gameObject.AddComponent<AnimateUiIntoPlacedPosition>();
			Build.Set(slide, "deltaFromPlacedPosition", new Vector3(0, 200, 0));
			PackedSprite popup = Put<PackedSprite>("MissionPopup", Vector3.zero, root);
			popup.height = 80;
			MissionPopup mp = popup.gameObject.AddComponent<MissionPopup>();
			Build.Set(mp, "title", Text(popup.transform, "Txt_PopupTitle", ""));
			Build.Set(mp, "award", Text(popup.transform, "Txt_PopupAward", ""));
			Build.Fill(mp);
			Build.Set(ui, "uiCamera", cam);
			Build.Set(ui, "btn_trafficLights", lights);
			Build.Set(ui, "go_crash_continue", cont);
			Build.Set(ui, "go_pause", Build.Button(root, "Btn_Pause", script, "Pause").gameObject);
			Build.Set(ui, "go_scoreBackground", score);
			Build.Set(ui, "go_missionPopup", popup.gameObject);
			Build.Set(ui, "txt_mainScore", Text(score.transform, "Txt_MainScore", "000000"));
			Build.Set(ui, "laneScores", Enumerable.Range(1, 3).Select(i => Text(root, "Txt_LaneScore" + i, "").gameObject.AddComponent<LaneScore>()).ToList());
			Build.Set(ui, "animateDamageScoreIn", slide);

			TextManager tm = Build.Obj("TextManager", root).AddComponent<TextManager>();
			Build.Set(tm, "text", Text(tm.transform, "Txt_Message", ""));

			// The panels wait off screen until GameNav brings one in.
			UIPanelManager pm = Build.Obj("GameNav", root).AddComponent<UIPanelManager>();
			pm.dismissPanelsAtStart = true;
			GameNav nav = pm.gameObject.AddComponent<GameNav>();
			UIPanel pause = Panel(pm.transform, "Panel_Pause");
			Build.Buttons(pause.transform, script, "Resume", "Retry", "Menu");
			Transform sound = Build.Button(pause.transform, "Btn_Sound", script, "Sound").transform;
			Build.Set(ui, "go_pause_soundOn", Helped(Text(sound, "Txt_SoundOn", "SOUND ON"), EnableHelper.Type.SoundOn));
			Build.Set(ui, "go_pause_soundOff", Helped(Text(sound, "Txt_SoundOff", "SOUND OFF"), EnableHelper.Type.SoundOff));
			UIPanel over = Panel(pm.transform, "Panel_GameOver");
			Build.Buttons(over.transform, script, "Retry", "Menu", "MenuVehicleShop", "GetBombs");
			Build.Buttons(Helped(Text(over.transform, "Txt_BombOffer", "TAP BOMBS OFFER"), EnableHelper.Type.Bomb_Offer_GameOver).transform, script, "MenuBombShop");
			// The loading and tip panels are brought in by themselves, not through the panel manager.
			UIPanel loading = Panel(root, "Panel_Loading");
			loading.gameObject.SetActive(false);
			Text(loading.transform, "Txt_Loading", "LOADING");
			Build.Child<PackedSprite>(loading.transform, "LoadingBar").gameObject.AddComponent<AnimatedLoadingBar>();
			Build.Set(nav, "pausePanel", pause);
			Build.Set(nav, "gameoverPanel", over);
			Build.Set(nav, "loadingPanel", loading);
			UIPanel tip = Panel(root, "Panel_Tip");
			tip.gameObject.SetActive(false);
			Text(tip.transform, "Txt_Tip", "TAP TO CHANGE THE LIGHTS");
			Build.Set(nav, "tipPanel", tip);
			PackedSprite title = Build.Child<PackedSprite>(over.transform, "GameOverTitle");
			title.animations = new[] { "CRASHED", "TRAFFIC JAM" };
			Build.Set(nav, "gameOverTitle", title);

			// The summary: score, damage, bonus and cash stamps, the balance and three mission panels.
			Controller_GameOver go = Build.Obj("Summary", over.transform).AddComponent<Controller_GameOver>();
			string[] stamps = { "Score", "Damage", "Bonus", "Cash", "Currency" };
			SpriteText[] texts = stamps.Select(s => Text(go.transform, "Txt_GO" + s, "")).ToArray();
			for (int i = 0; i < 4; i++)
				Build.Set(go, "go_" + stamps[i].ToLower(), texts[i].gameObject);
			Build.Set(tm, "GOscore", texts[0]);
			Build.Set(tm, "GOdamage", texts[1]);
			Build.Set(tm, "GOcash", texts[3]);
			Build.Set(tm, "GO_currency", texts[4]);
			Helped(Text(texts[0].transform, "Txt_RecordScore", "NEW RECORD"), EnableHelper.Type.GameOver_Record_Score);
			Helped(Text(texts[1].transform, "Txt_RecordDamage", "NEW RECORD"), EnableHelper.Type.GameOver_Record_Damage);
			Build.Set(go, "missions", Enumerable.Range(0, 3).Select(i => Mission(over.transform, i)).ToArray());
			UIPanel credits = Panel(over.transform, "Panel_Credits");
			Text(credits.transform, "Txt_Credits", "GET MORE COINS");
			Build.Buttons(credits.transform, script, "MenuCreditsShop");
			credits.gameObject.SetActive(false);
			Build.Set(go, "panel_credits", credits);
			Build.Fill(go);
			Build.Fill(tm);
			Build.Fill(ui);

			BonusScoreUi bonus = Build.Obj("BonusScore", root).AddComponent<BonusScoreUi>();
			UiTimer timer = Build.Obj("BonusTimer", bonus.transform).AddComponent<UiTimer>();
			Build.Set(timer, "timerText", Text(timer.transform, "Txt_BonusTimer", ""));
			Build.Set(bonus, "timer", timer);
			Build.Set(bonus, "icon", Build.Fill(Build.Child<BonusScoreIcon>(bonus.transform, "BonusIcon")));
			Build.Fill(bonus, "rotationWiggle");
			return root.gameObject;
		}

		static SpriteText Text(Transform parent, string name, string text)
		{
			SpriteText t = Build.Child<SpriteText>(parent, name);
			t.Text = text;
			t.maxWidth = 400;
			return t;
		}

		static UIPanel Panel(Transform parent, string name) { return Build.Child<UIPanel>(parent, name); }

		// An element that EnableHelper shows, hides or fills each time it is enabled.
		static GameObject Helped(Component c, EnableHelper.Type type)
		{
			c.gameObject.AddComponent<EnableHelper>().type = type;
			return c.gameObject;
		}

		// The mission panel's buttons, each calling its handler.
		public static MissionHandler MissionButtons(MissionHandler m)
		{
			foreach (string[] b in new[] { new[] { "btn_collect", "Collect" }, new[] { "btn_next", "Next" }, new[] { "btn_fb", "Facebook" }, new[] { "btn_twitter", "Twitter" } })
				Build.Wire((UIButton)Build.Get(m, b[0]), m, b[1]);
			return m;
		}

		static MissionHandler Mission(Transform parent, int index)
		{
			UIPanel p = Panel(parent, "Panel_Mission" + (index + 1));
			p.deactivateOnDismiss = false;	// it slides out and back while its handler refills it
			p.gameObject.AddComponent<PackedSprite>();
			MissionHandler m = Build.Obj("Mission" + (index + 1), p.transform).AddComponent<MissionHandler>();
			Build.Set(m, "isGameOver", true);
			Build.Set(m, "zeroIndex", index);
			foreach (string t in new[] { "title", "description", "txt_collect", "txt_collectValue", "txt_next" })
				Build.Set(m, t, Text(m.transform, "Txt_Mission" + (index + 1) + "_" + t, ""));
			return MissionButtons(Build.Fill(m));
		}

		// The mission banner and the menu's drop-down wait above the UI camera's view between notices: off the screen.
		public static bool Parked(GameObject g)
		{
			MissionPopup p = g.transform.GetComponentInParent<MissionPopup>();
			DropDownController d = g.transform.GetComponentInParent<DropDownController>();
			return p != null && p.transform.localPosition.y > UIController_Game.Instance.UICamera.orthographicSize ||
				d != null && d.transform.position.y > UIController_Menu.Instance.UICamera.orthographicSize;
		}

		// What the round has computed, for the player's show command: score, lights, camera and lanes.
		public static IEnumerable<string> Round()
		{
			GameManager gm = Object.FindObjectOfType<GameManager>();
			if (gm == null || gm.lanes == null) yield break;
			PowerupManager bombs = Object.FindObjectOfType<PowerupManager>();
			yield return "round: score " + gm.score + ", damage " + gm.damageScore + ", cash " + gm.iCashEarned +
				(gm.GameOver ? (gm.TrafficJam ? ", traffic jam" : ", crashed") : "") + (bombs != null ? ", tap bombs " + bombs.GetUses() : "");
			yield return "lights: " + string.Join(", ", Object.FindObjectsOfType<TrafficLight>().Select(t => t.name + " " +
				(((Renderer[])Build.Get(t, "additionalGoRenderers"))[0].enabled ? "go" : ((Renderer[])Build.Get(t, "additionalStopRenderers"))[0].enabled ? "stop" : "off")));
			yield return "camera: " + (CameraController.CameraId)CameraManager.Instance.currentCameraId;
			foreach (LaneController l in gm.lanes.Where(l => l != null && l.vehicles != null))
				yield return "  " + l.name + ":" + string.Concat(l.vehicles.Cast<VehicleController>().Select(v => " " + v.type + "@" + (int)v.position + (!v.isUnderLaneControl ? " wrecked" : v.currentSpeed == 0 ? " stopped" : "") + Vehicles.Acts(v)));
		}
	}
}
