// The host's scene builders: the engine player loads scenes from scene files; here the scenes "Init" and
// "Main" are built in code, holding only the objects, components, references, tags and first active
// states that the scripts in src/ look up.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player {

	/// <summary>Small helpers to put objects together.</summary>
	static class B {
		public static GameObject Go(string name, GameObject parent = null, string tag = null, bool active = true) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (tag != null) go.tag = tag;
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>A child named name holding a T.</summary>
		public static T Child<T>(GameObject parent, string name, bool active = true) where T : Component {
			return Go(name, parent, null, active).AddComponent<T>();
		}

		/// <summary>Fills each public GameObject or component field left unset with a child named after the field.</summary>
		public static T Wire<T>(T mb) where T : Component {
			// Only public instance fields are read, so a private field marked for serialization
			// stays null here, though a Unity scene or prefab can fill it; a GameObject field gets
			// the new child itself, and any other component field gets a new component of the
			// field's exact type.
			foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				bool isGo = f.FieldType == typeof(GameObject);
				if (!isGo && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
				// A field set beforehand is kept, so builders assign the children that must start
				// inactive or carry extra components before they call Wire.
				if (f.GetValue(mb) != null) continue;
				GameObject c = Go(f.Name, mb.gameObject);
				f.SetValue(mb, isGo ? (object)c : c.AddComponent(f.FieldType));
			}
			return mb;
		}

		/// <summary>A component added and wired on a new object.</summary>
		public static T Make<T>(string name, GameObject parent = null, string tag = null) where T : Component {
			return Wire(Go(name, parent, tag).AddComponent<T>());
		}

		public static void Flash(params Text[] texts) {
			foreach (Text t in texts) t.gameObject.AddComponent<TextFlasher>();
		}

		public static void Fade(params Component[] images) {
			foreach (Component c in images) c.gameObject.AddComponent<FadeUIImage>();
		}
	}

	static class Scenes {
		public static void Register() {
			Engine.RegisterScene("Init", InitScene);
			Engine.RegisterScene("Main", MainScene);
		}

		static void InitScene() {
			B.Go("InitGame").AddComponent<InitGame>();
			B.Go("ParseController").AddComponent<ParseController>();
			B.Go("GoodAdReceiver").AddComponent<GoodAdReceiver>();
		}

		// The coin sits where Main.MakeTapCoin drops it; the tap area's box covers it.
		public static readonly Vector3 CoinPos = new Vector3(0f, 1.686f, 0f);

		static void MainScene() {
			GameObject cam = B.Go("Main Camera", null, "MainCamera");
			cam.AddComponent<Camera>();

			// services
			GameObject bgm = B.Go("BGMManager");
			bgm.AddComponent<AudioSource>();
			bgm.AddComponent<BGMManager>();
			B.Go("TutorialController").AddComponent<TutorialController>();
			B.Go("LocalNotificationManager").AddComponent<LocalNotificationManager>();
			B.Go("RankingSendController").AddComponent<RankingSendController>();
			B.Go("PurchaseController").AddComponent<PurchaseController>();
			B.Go("AdStirIntegration").AddComponent<AdStirIntegration>();
			B.Make<AdsController>("AdsController");
			B.Make<Screenshot>("Screenshot");

			// the coin and the area that takes taps, in world space
			GameObject coin = B.Go("centerCoin", null, "center_coin");
			coin.transform.position = CoinPos;
			coin.AddComponent<SpriteRenderer>();
			coin.AddComponent<CenterCoin>();
			GameObject tapArea = B.Go("TapArea");
			tapArea.transform.position = CoinPos;
			tapArea.AddComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
			TapAreaController tap = tapArea.AddComponent<TapAreaController>();

			// the canvas: everything on the screen, windows are added under it
			GameObject ui = B.Go("UIRoot");
			Image feverBG = B.Child<Image>(ui, "feverBG", false);

			// the piggy bank and what is drawn around it
			GameObject area = B.Go("PigArea", ui);
			GameObject housha = B.Go("Housha", area, null, false);
			housha.AddComponent<Image>();
			housha.AddComponent<HoushaRot>().rotVal = 20;
			tap.HoushaObj = housha;
			B.Go("ChoAnchor", area).transform.localPosition = new Vector3(300f, -150f, 0f);
			GameObject pigObj = B.Go("PiggyBank", area);
			pigObj.transform.localPosition = new Vector3(300f, -150f, 0f);
			PiggyBank pig = pigObj.AddComponent<PiggyBank>();
			pig.pigImage = B.Child<Image>(pigObj, "pigImage");
			pig.pigImage2 = B.Child<Image>(pigObj, "pigImage2", false);
			pig.effectBG = B.Child<Image>(pigObj, "effectBG", false);
			pig.effectLight = B.Go("effectLight", pigObj, null, false);
			pig.effectLight.AddComponent<Image>();
			pig.effectLight.AddComponent<HoushaRot>();
			B.Fade(pig.pigImage, pig.pigImage2, pig.effectBG, pig.effectLight.transform);
			B.Wire(pig);

			// the header texts and Main
			Main main = B.Go("Main", ui).AddComponent<Main>();
			main.uiroot = ui;
			main.centerCoin = coin;
			main.feverBG = feverBG.gameObject;
			main.Housha = housha;
			main.homeBadge = B.Go("homeBadge", ui, null, false);
			main.itemBadge = B.Go("itemBadge", ui, null, false);
			main.shareBoostAvailMinutes = 60;
			B.Wire(main);
			B.Flash(main.nextCostText);

			// the facility list
			FacilityController fc = B.Go("FacilityController", ui).AddComponent<FacilityController>();
			fc.facilityScroll = B.Child<ScrollRect>(fc.gameObject, "facilityScroll");
			fc.Content = B.Go("Content", fc.facilityScroll.gameObject);
			fc.capitalArea = B.Go("capitalArea", fc.Content, null, false);
			fc.capitalItems = new GameObject[12];
			for (int i = 0; i < 12; i++) {
				fc.capitalItems[i] = B.Go("capitalItems" + i, fc.capitalArea, null, false);
			}

			// the video button
			ShowVideoButton svb = B.Go("ShowVideoButton", ui).AddComponent<ShowVideoButton>();
			svb.videoButton = B.Go("videoButton", svb.gameObject, null, false);
			B.Child<Text>(svb.videoButton, "label").text = "動画を見てタップ10倍！";

			// shop and status windows, closed at start
			GameObject shop = B.Go("ShopWindow", ui, null, false);
			B.Go("PowerupItemController", shop).AddComponent<PowerupItemController>();
			B.Go("CapitalItemController", shop).AddComponent<CapitalItemController>();
			RepelItemController tea = B.Go("RepelItemController", shop).AddComponent<RepelItemController>();
			tea.repelStockObj = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				RepelItem ri = B.Make<RepelItem>("repelStockObj" + i, tea.gameObject);
				ri.itemLevel = i;
				tea.repelStockObj[i] = ri.gameObject;
			}
			B.Wire(tea);
			B.Go("RewardArea", shop).AddComponent<RewardArea>();

			GameObject status = B.Go("StatusWindow", ui, null, false);
			main.statusWin = status;
			B.Make<StatusWinController>("StatusWinController", status);
			RankingWinController rank = B.Go("RankingWinController", status).AddComponent<RankingWinController>();
			rank.proccessing = B.Go("proccessing", rank.gameObject);
			rank.proccessing.AddComponent<Proccessing>();
			rank.errorMsgWin = B.Go("errorMsgWin", rank.gameObject, null, false);
			B.Go("errorMsgText", rank.errorMsgWin).AddComponent<Text>().text = "通信エラー：ランキングを読み込めませんでした";
			B.Wire(rank);
			EnemyHistoryController hist = B.Go("EnemyHistoryController", status).AddComponent<EnemyHistoryController>();
			hist.historyItem = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				EnemyHistoryItem hi = B.Go("historyItem" + i, hist.gameObject, null, false).AddComponent<EnemyHistoryItem>();
				hi.gameObject.AddComponent<Image>();
				B.Wire(hi);
				hist.historyItem[i] = hi.gameObject;
			}
			B.Make<AppReviewController>("AppReviewController", status);
			OpenURLClick review = B.Go("OpenURLClick", status).AddComponent<OpenURLClick>();
			review.platform = new[] { RuntimePlatform.Android };
			review.url = new[] { "https://store.android.example/review" };
			B.Go("RecommendController", status).AddComponent<RecommendController>();

			// the bottom buttons: main, shop, status, share
			BottomButtonController bb = B.Go("BottomButtonController", ui).AddComponent<BottomButtonController>();
			bb.shopWindow = shop;
			bb.statusWindow = status;
			bb.Btn = new GameObject[] {
				B.Go("MainButton", bb.gameObject), B.Go("ShopButton", bb.gameObject),
				B.Go("StatusButton", bb.gameObject), B.Go("ShareButton", bb.gameObject)
			};
		}
	}
}
