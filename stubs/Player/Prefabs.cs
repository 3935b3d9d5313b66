// The host's prefab builders: the engine player instantiates prefab files; here each prefab that src/
// loads by name (Resources.Load, UGUITools) is built in code with the components, references, tags and
// first active states that its scripts use.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player {

	static class Prefabs {
		static void Reg(string name, Func<GameObject> build) {
			Engine.RegisterPrefab(name, build);
		}

		/// <summary>A popup window: tagged window, its script wired.</summary>
		static T Win<T>(string name) where T : Component {
			// Unlike a prefab saved in the editor, every public reference the window's script
			// leaves unset comes out as a bare child named after the field, carrying only the
			// component its type names, with no sprite, text or layout set.
			return B.Make<T>(name, null, "window");
		}

		/// <summary>The message a tutorial window shows (the prefab's own text).</summary>
		static void Say(GameObject win, string text) {
			B.Child<Text>(win, "message").text = text;
		}

		public static void Register() {
			// falling coins (world space)
			Reg("FallCoin", () => { GameObject g = B.Go("FallCoin"); g.AddComponent<SpriteRenderer>(); g.AddComponent<Coin>(); return g; });
			Reg("TapFallCoin", () => { GameObject g = B.Go("TapFallCoin"); g.AddComponent<SpriteRenderer>(); g.AddComponent<TapFallCoin>(); return g; });

			// effects around the coin and the piggy bank
			Reg("ClickText", () => {
				GameObject g = B.Go("ClickText");
				g.AddComponent<Text>();
				g.AddComponent<CanvasGroup>();
				g.AddComponent<FadeCanvasGroup>();
				g.AddComponent<ClickText>();
				return g;
			});
			Reg("Fukidashi", () => {
				Fukidashi f = B.Make<Fukidashi>("Fukidashi");
				f.gameObject.AddComponent<CanvasGroup>();
				f.gameObject.AddComponent<FadeCanvasGroup>();
				return f.gameObject;
			});
			Reg("PostCoin", () => { GameObject g = B.Go("PostCoin"); g.AddComponent<Image>(); g.AddComponent<PostCoin>(); return g; });
			Reg("JumpCoin", () => {
				GameObject g = B.Go("JumpCoin");
				g.AddComponent<Image>();
				g.AddComponent<Rigidbody2D>();
				g.AddComponent<JumpCoin>();
				return g;
			});
			Reg("CompleteMoney", () => { GameObject g = B.Go("CompleteMoney"); g.AddComponent<Image>(); g.AddComponent<CompleteMoney>(); return g; });

			// the visitor and its beams
			Reg("Enemy", () => B.Make<Enemy>("Enemy").gameObject);
			Reg("chikuwa", () => { GameObject g = B.Go("chikuwa", null, "chikuwa"); g.AddComponent<Image>(); return g; });
			Reg("Explosion", () => {
				Explosion e = B.Go("Explosion").AddComponent<Explosion>();
				e.fire = B.Go("fire", e.gameObject);
				e.fire.AddComponent<Image>();
				e.fire.AddComponent<FadeUIImage>();
				return e.gameObject;
			});
			Reg("Dog", () => {
				GameObject g = B.Go("Dog");
				g.AddComponent<Image>();
				g.AddComponent<DestroyByTime>().time = 1.5f;
				return g;
			});

			// the facility list
			Reg("Facility", () => B.Make<Facility>("Facility", null, "facility").gameObject);
			Reg("FacilityItem", () => { GameObject g = B.Go("FacilityItem"); g.AddComponent<Image>(); return g; });

			// shop grid items and list rows
			Reg("PowerupItem", () => B.Make<PowerupItem>("PowerupItem").gameObject);
			Reg("CapitalItem", () => B.Make<CapitalItem>("CapitalItem").gameObject);
			Reg("CapitalListRow", () => B.Make<CapitalRow>("CapitalListRow").gameObject);
			Reg("RankingItem", () => B.Make<RankingItem>("RankingItem").gameObject);

			// popup windows
			Reg("FacilityWindow", () => {
				FacilityWinController w = Win<FacilityWinController>("FacilityWindow");
				B.Flash(w.priceText, w.currenCrystalText);
				return w.gameObject;
			});
			Reg("FacilityBoughtWin", () => Win<FacilityBoughtWin>("FacilityBoughtWin").gameObject);
			Reg("PowerupItemWindow", () => {
				PowerupItemWinController w = Win<PowerupItemWinController>("PowerupItemWindow");
				B.Flash(w.priceText, w.currenCrystalText);
				return w.gameObject;
			});
			Reg("CapitalItemWindow", () => {
				CapitalItemWinController w = Win<CapitalItemWinController>("CapitalItemWindow");
				B.Flash(w.priceText);
				return w.gameObject;
			});
			Reg("CapitalItemList", () => Win<CapitalListController>("CapitalItemList").gameObject);
			Reg("CapitalDescriptionWin", () => Win<CapitalDescriptionWin>("CapitalDescriptionWin").gameObject);
			Reg("RepelWindow", () => {
				RepelWinController w = Win<RepelWinController>("RepelWindow");
				B.Flash(w.priceText, w.maxAmountText);
				return w.gameObject;
			});
			Reg("RepelItemWindow", () => {
				RepelItemWinController w = Win<RepelItemWinController>("RepelItemWindow");
				B.Flash(w.priceText, w.currenCrystalText);
				return w.gameObject;
			});
			Reg("EnemyWindow", () => Win<EnemyWinController>("EnemyWindow").gameObject);
			Reg("PurchaseWindow", () => Win<PurchaseWindow>("PurchaseWindow").gameObject);
			Reg("ShowCMDialog", () => {
				ShowCMDialog w = Win<ShowCMDialog>("ShowCMDialog");
				B.Child<Text>(w.gameObject, "message").text = "動画を見ると1分間タップ10倍！見ますか？";
				return w.gameObject;
			});
			Reg("CreditWin", () => Win<CreditWinController>("CreditWin").gameObject);
			Reg("ShopOpenWin", () => Win<ClickToDestroy>("ShopOpenWin").gameObject);
			Reg("rankingOpenWin", () => Win<ClickToDestroy>("rankingOpenWin").gameObject);
			Reg("CompleteWin", () => {
				CompleteWin w = B.Go("CompleteWin", null, "window").AddComponent<CompleteWin>();
				w.button = B.Go("button", w.gameObject, null, false);
				w.Halo = B.Go("Halo", w.gameObject, null, false);
				w.LabelImage = B.Go("LabelImage", w.gameObject, null, false);
				w.BGFever = B.Go("BGFever", w.gameObject, null, false);
				B.Wire(w);
				foreach (GameObject g in new[] { w.BGImage, w.completeImage, w.BGFever }) {
					g.AddComponent<Image>();
					g.AddComponent<FadeUIImage>();
				}
				return w.gameObject;
			});

			// tutorial screens (not windows: taps reach the coin through them)
			Reg("Tutorial1", () => {
				Tutorial1 t = B.Go("Tutorial1").AddComponent<Tutorial1>();
				t.Allow = B.Go("Allow", t.gameObject, "finger", false);
				Say(B.Wire(t).win, "ようこそ！まん中のコインをタップするとお金が増えるよ。\n20円ためてみよう！");
				return t.gameObject;
			});
			Reg("Tutorial2", () => {
				Tutorial2 t = B.Go("Tutorial2").AddComponent<Tutorial2>();
				t.win1 = B.Go("win1", t.gameObject);
				t.btn1Obj = B.Go("btn1Obj", t.win1, null, false);
				t.win2 = B.Go("win2", t.gameObject, null, false);
				t.btn2Obj = B.Go("btn2Obj", t.win2, null, false);
				Say(t.win1, "お金がたまったね！\n貯金箱をタップしてタップ力を上げよう。");
				Say(t.win2, "タップ力が上がったよ！\nタップするたびにたくさん稼げるね。");
				t.Allow = B.Go("Allow", t.gameObject, "finger", false);
				t.finger = B.Go("finger", t.gameObject, "finger");
				return t.gameObject;
			});
			Reg("Tutorial3", () => {
				Tutorial3 t = B.Go("Tutorial3").AddComponent<Tutorial3>();
				t.Allow = B.Go("Allow", t.gameObject, "finger", false);
				Say(B.Wire(t).win1, "お客さんが来ちゃった！\nお客さんをタップして帰ってもらおう。");
				return t.gameObject;
			});
			Reg("Tutorial4", () => {
				Tutorial4 t = B.Go("Tutorial4").AddComponent<Tutorial4>();
				t.Allow = B.Go("Allow", t.gameObject, "finger", false);
				t.Finger1 = B.Go("Finger1", t.gameObject, "finger", false);
				Say(B.Wire(t).win, "もらったお金でお店を建てよう！\nお店は自動でお金を稼いでくれるよ。");
				return t.gameObject;
			});
			Reg("Tutorial5", () => {
				Tutorial5 t = B.Go("Tutorial5").AddComponent<Tutorial5>();
				t.win3 = B.Go("win3", t.gameObject, null, false);
				t.userName = B.Child<InputField>(t.win3, "userName");
				Say(B.Wire(t).win0, "お店が建ったね！\nさいごにあなたの名前を教えてね。");
				Say(t.win3, "名前を入力してOKを押してね。");
				return t.gameObject;
			});
			Reg("Tutorial6", () => {
				Tutorial6 t = B.Go("Tutorial6").AddComponent<Tutorial6>();
				t.button = B.Go("button", t.gameObject, null, false);
				Say(t.gameObject, "お金がたまったらお店を建てよう！\nお店が多いほど自動でお金が増えるよ。");
				return t.gameObject;
			});
			Reg("Tutorial800", () => {
				Tutorial800 t = B.Go("Tutorial800").AddComponent<Tutorial800>();
				t.buttonObj = B.Go("buttonObj", t.gameObject, null, false);
				Say(t.gameObject, "フィーバータイム！\n10秒間、タップで稼げるお金が10倍になるよ！");
				return t.gameObject;
			});
			Reg("FrontTapGuard", () => { GameObject g = B.Go("FrontTapGuard"); g.AddComponent<FrontTapGuard>(); return g; });

			// the fingers and arrows that point during the tutorial
			Reg("Finger", () => { GameObject g = B.Go("Finger", null, "finger"); g.AddComponent<FingerAction>(); return g; });
			Reg("finger", () => { GameObject g = B.Go("finger", null, "finger"); g.AddComponent<FingerAction>(); return g; });
			Reg("Allow", () => B.Go("Allow", null, "finger"));
		}
	}
}
