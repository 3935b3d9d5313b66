/*
 * Animates one enemy sprite that raids the piggy bank. Setup loads four frames for the kind stored
 * in UserData and starts the coroutine named "Anim" plus that kind. Each Anim coroutine moves the
 * enemy with iTween, sets comingEnemy to 2 and repeatedly makes PiggyBank change face and sprinkle
 * coins. The coroutines coordinate through three flags: runFlg keeps RunProc swapping frames 0 and
 * 1, attackFlg keeps the attack loops hitting, and repelFlg, set by a click through RepelAnim,
 * makes the loops exit. RepelAnim sets comingEnemy to 3, sends a dog across, runs the enemy off to
 * the left and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {

	public Image enemyImg;
	int actionId;
	Sprite[] sprites;
	bool runFlg = false;
	bool attackFlg = false;
	bool repelFlg = false;

	void Start () {
		Setup();
	}

	public void Setup() {

		List<Sprite> work = new List<Sprite>();
		for (int i = 0; i < 4; i++) {
			// For kind 3 this loads Money_IF_jama_03_01 through _03_04. Frames 0 and 1 are swapped
			// while running, frame 2 is shown before a hit and frame 3 on the hit.
			Sprite sp = Resources.Load<Sprite>("Money_IF_jama_0" + UserData.instance.data.comingEnemyKind + "_0" + (i + 1));
			work.Add(sp);
		}
		sprites = work.ToArray();
		enemyImg.sprite = sprites[0];

		Right();

		// Kind 2 starts Anim2, and so on; the coroutine is started by its name.
		StartCoroutine("Anim" + UserData.instance.data.comingEnemyKind);
	}

	IEnumerator Anim1() {
		runFlg = true;
		Run();
		// Walks to x = 320 over one second, then starts Attack1 only if no click repelled the
		// enemy during the walk.
		iTween.MoveTo(gameObject, iTween.Hash("x", 320.0f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(1.0f);
		attackFlg = true;

		if (!repelFlg) {
			UserData.instance.data.comingEnemy = 2;
			StartCoroutine(Attack1());
		}
	}

	IEnumerator Anim2() {

		runFlg = true;
		Run();
		// Dashes toward x = 770 over 0.5 s; the first hit lands at the quarter-second mark,
		// halfway through the dash.
		iTween.MoveTo(gameObject, iTween.Hash("x", 770.0f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.25f);
		if (repelFlg) {
			yield break;
		}
		UserData.instance.data.comingEnemy = 2;

		PiggyBank.instance.ChangeFace(1);
		PiggyBank.instance.CoinSprinkle();
		attackFlg = true;
		yield return new WaitForSeconds(1.0f);

		if (!repelFlg) {
			float x = 260.0f;
			// Paces between x = 260 and x = 760, because 1020 - 260 = 760. It faces right on the
			// way to 760 and left on the way to 260. The loop ends once the enemy is repelled, so
			// it no longer turns the fleeing enemy around.
			while(true) {
				if (repelFlg) {
					yield break;
				}
				if (x > 510.0f) {
					Right();
				}
				else {
					Left();
				}
				if (attackFlg) {
					// A repel clears attackFlg, so movement and hits inside the loop stop before
					// the next repelFlg check exits it.
					iTween.MoveTo(gameObject, iTween.Hash("x", x, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
				}
				yield return new WaitForSeconds(0.25f);

				if (attackFlg) {
					PiggyBank.instance.ChangeFace(1);
					PiggyBank.instance.CoinSprinkle();
				}
				yield return new WaitForSeconds(1.0f);
				x = 1020.0f - x;
			}
		}
	}

	IEnumerator Anim3() {
		runFlg = true;
		Run();
		iTween.MoveTo(gameObject, iTween.Hash("x", 260.0f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(1.0f);
		attackFlg = true;

		if (!repelFlg) {
			UserData.instance.data.comingEnemy = 2;
			runFlg = false;
			// Works like Anim1 plus Attack1 combined, but stops at x = 260.
			while(attackFlg) {
				enemyImg.sprite = sprites[2];
				yield return new WaitForSeconds(0.35f);

				if (attackFlg) {
					PiggyBank.instance.ChangeFace(1);
					PiggyBank.instance.CoinSprinkle();
					enemyImg.sprite = sprites[3];
				}

				yield return new WaitForSeconds(1.0f);
				PiggyBank.instance.ChangeFace(0);
			}
		}
	}

	IEnumerator Anim4() {
		StartCoroutine(Beam());

		UserData.instance.data.comingEnemy = 2;
		runFlg = true;
		// The 0.25 s frame delay makes the flying enemy flap more slowly than the 0.05 s default.
		Run(0.25f);
		float x = -190.0f;
		float y = 0.0f;
		float turn = 1.0f;
		while(true) {
			if (repelFlg) {
				yield break;
			}

			transform.localPosition = new Vector3(x, y, 0.0f);
			// 100 units per second along x; turn flips direction once x passes 810 going right or
			// drops below 210 going left.
			float adds = 100.0f * Time.deltaTime * turn;
			if (turn > 0.0f && x > 810.0f) {
				turn = -1.0f;
				Left();
			}
			if (turn < 0.0f && x < 210.0f) {
				turn = 1.0f;
				Right();
			}
			x += adds;
			// A sine bob of 30 units around y = -100; one full wave spans about 94 units of x,
			// which is 2π·15.
			y = Mathf.Sin(x / 15.0f) * 30.0f - 100.0f;
			yield return null;
		}
	}

	IEnumerator Beam() {
		while(true) {
			// Fires two projectiles every 1.5 s, offset -15 and +25 from the enemy's x. The loop
			// has no exit of its own, so after a repel each createEyeBeam returns at once until
			// RepelAnim destroys the object.
			StartCoroutine(createEyeBeam(-15.0f));
			StartCoroutine(createEyeBeam(25.0f));
			yield return new WaitForSeconds(1.5f);
		}
	}

	IEnumerator createEyeBeam(float offset) {
		if (repelFlg) {
			yield break;
		}
		// The target is read once per shot, so each projectile flies to where ChoAnchor was at
		// launch.
		Vector3 targetPos = GameObject.Find("ChoAnchor").transform.localPosition;
		GameObject chikuwaObj = UGUITools.LoadAndAddChild(PiggyBank.instance.gameObject.transform.parent.gameObject, "chikuwa");
		chikuwaObj.transform.localPosition = new Vector3(transform.localPosition.x + offset, transform.localPosition.y + 5.0f, 0.0f);
		var diff = (targetPos - transform.localPosition).normalized;
		// Rotates the projectile so its up axis points along the direction from the enemy to the
		// target.
		chikuwaObj.transform.rotation = Quaternion.FromToRotation(Vector3.up, diff);
		iTween.MoveTo(chikuwaObj, iTween.Hash("x", targetPos.x, "y", targetPos.y, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.15f);
		// The projectile is removed when its 0.15 s flight ends, and the explosion and hit happen
		// in its place.
		Destroy(chikuwaObj);

		GameObject explosion = UGUITools.LoadAndAddChild(PiggyBank.instance.gameObject.transform.parent.gameObject, "Explosion");
		explosion.transform.localPosition = new Vector3(PiggyBank.instance.gameObject.transform.localPosition.x, PiggyBank.instance.gameObject.transform.localPosition.y, 0.0f);
		explosion.GetComponent<Explosion>().Anim();
		PiggyBank.instance.ChangeFace(1);
		PiggyBank.instance.CoinSprinkle();
		yield return new WaitForSeconds(1.0f);
		PiggyBank.instance.ChangeFace(0);

		yield return null;
	}


	void Run(float deley = 0.05f) {
		StartCoroutine( RunProc(deley) );
	}

	public void Left() {
		// Facing left is done by mirroring the x scale; Right also clears any rotation.
		transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
	}

	public void Right() {
		transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	IEnumerator RunProc(float deley = 0.05f) {
		while (runFlg) {
			enemyImg.sprite = sprites[1];
			yield return new WaitForSeconds(deley);
			yield return null;
			// Skips frame 0 once runFlg is cleared, so RunProc does not overwrite the attack frame
			// that Attack1 or Anim3 has just set.
			if (runFlg) {
				enemyImg.sprite = sprites[0];
			}
			yield return new WaitForSeconds(deley);
		}
	}

	IEnumerator Attack1() {
		runFlg = false;
		// Each cycle lasts 1.35 s: the wind-up frame, a hit 0.35 s later if still attacking, then
		// the face is reset after one second.
		while(attackFlg) {
			enemyImg.sprite = sprites[2];
			yield return new WaitForSeconds(0.35f);

			if (attackFlg) {
				PiggyBank.instance.ChangeFace(1);
				PiggyBank.instance.CoinSprinkle();
				enemyImg.sprite = sprites[3];
			}

			yield return new WaitForSeconds(1.0f);
			PiggyBank.instance.ChangeFace(0);
		}
	}

	public void OnClick() {
		Debug.Log("############ OnClickEnemy ###############");
		// Clicks only count while comingEnemy is 1 or 2; RepelAnim sets it to 3, so any later
		// click is ignored.
		if (UserData.instance.data.comingEnemy == 1 || UserData.instance.data.comingEnemy == 2) {
			StartCoroutine(RepelAnim());
		}
	}

	IEnumerator RepelAnim() {
		repelFlg = true;
		// runFlg is set again so that the Run call below animates the retreat, while clearing
		// attackFlg ends the attack loops.
		runFlg = true;
		attackFlg = false;
		actionId = 1;
		PiggyBank.instance.ChangeFace(0);
		UserData.instance.data.comingEnemy = 3;

		GameObject dogObj = UGUITools.LoadAndAddChild(PiggyBank.instance.gameObject.transform.parent.gameObject, "Dog");
		dogObj.transform.localPosition = new Vector3(1200.0f, -161.0f, 0.0f);
		// The dog crosses from x = 1200 to -200 in 1.5 s; the enemy turns and flees 0.3 s after
		// the dog starts.
		iTween.MoveTo(dogObj, iTween.Hash("x", -200.0f, "time", 1.5f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.3f);

		Left();

		Run();
		iTween.MoveTo(gameObject, iTween.Hash("x", -200.0f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(2.0f);
		PiggyBank.instance.ChangeFace(0);

		// Projectiles still in flight carry the chikuwa tag and are removed along with the enemy.
		GameObjectHelper.DestroyByTag("chikuwa");
		Destroy(gameObject);

		yield return null;
	}

	void Update () {
	}
}
