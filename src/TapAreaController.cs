/*
 * Turns a press on this object's 2D collider into a coin award. Update hit-tests the pointer for
 * each mouse button and starts TapAction for every press that lands on this collider. TapAction
 * skips the tap while any "window"-tagged object exists or the tutorial is in its blocking range.
 * Otherwise it spawns falling coins, picks a sound, applies the active boosts, shows floating
 * text, adds to the counters in UserData, and pulses the center coins. The static instance holds
 * the most recently awoken component.
 */
using UnityEngine;
using System.Collections;

public class TapAreaController : MonoBehaviour {

	public static TapAreaController instance;

	public GameObject HoushaObj;

	private UserData userData;

	private float shareBoostVal;
	private float videoBoostVal;
	/// <summary>
	/// Sorting order for the next falling coin. It cycles from 9000 to 9990, so newer coins draw
	/// over older ones until the wrap.
	/// </summary>
	private int order = 9000;

	void Awake(){
		instance = this;
		userData = UserData.instance;
	}


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Each of mouse buttons 0 to 4 that went down this frame counts as a separate tap.
		for(var button = 0 ; button < 5 ; button++){
			if(Input.GetMouseButtonDown(button))
			{
				// Converting to Vector2 drops the camera's z, which gives a point for the 2D
				// overlap test.
				Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				Collider2D[] col = (Physics2D.OverlapPointAll(tapPoint));
				foreach(Collider2D c in col)
				{
					// Other colliders under the point are ignored. Only a match with this object's
					// own collider starts a tap.
					if(c == this.GetComponent<Collider2D>())
					{
						StartCoroutine(TapAction(tapPoint));
					}
				}
			}
		}
	}



	IEnumerator TapAction(Vector2 tapPoint){

		// While any object tagged "window" is present, the tap does nothing at all: no coins and
		// no counts.
		if(GameObject.FindGameObjectsWithTag("window").Length > 0){
			yield break;
		}
			
		// Progress from 20 to 249 blocks taps. Tutorial1 sets it to 20, Tutorial2 to 40 and
		// Tutorial5 to 100. Below 20, taps count so Tutorial1 can see the cookie count rise.
		if(userData.data.tutoProgress < 250 && userData.data.tutoProgress >= 20){
			yield break;
		}

		// The first counted tap stamps the time in seconds. StatusWinController later reads it
		// back.
		if(userData.data.firstCookieTime == 0){
			userData.data.firstCookieTime = TimeHelper.TickSec();
		}

		// Integer division: level 0 gives 10/80 = 0, which is raised to 1. Level 150 gives 160/80
		// = 2. Any level of 2390 or more reaches the cap of 30.
		int fallCount = (UserData.instance.data.tapItemLevel+10) / 80;
		if(fallCount > 30){
			fallCount = 30;
		}

		if(fallCount == 0){
			fallCount = 1;
		}

		for(var i = 0 ; i < fallCount ; i++){
			StartCoroutine(FallTapCoin());
		}

		// The sound tier depends on the base per-tap value before boosts. For example, 75 plays
		// "Se_Coin_50", and 10,000,000 or more plays "se_wad_10m".
		if(userData.data.clickMakeCount < 10){
			SoundEffect.Play("Se_Coin");
		}else
        if(userData.data.clickMakeCount < 50){
            SoundEffect.Play("Se_Coin_10");
        }else
        if(userData.data.clickMakeCount < 100){
            SoundEffect.Play("Se_Coin_50");
        }else
        if(userData.data.clickMakeCount < 500){
            SoundEffect.Play("Se_Coin_100");
        }else
        if(userData.data.clickMakeCount < 1000){
            SoundEffect.Play("Se_Coin_500");
        }else
		if(userData.data.clickMakeCount < 1000000){
		    SoundEffect.Play("Se_bill");
        }else
        if(userData.data.clickMakeCount < 10000000){
            SoundEffect.Play("se_wad");
        }else{
            SoundEffect.Play("se_wad_10m");
        }

		// A boost is active while its stored end time in seconds is later than now.
		if(userData.data.videoBoostOnTime > TimeHelper.TickSec()){
			videoBoostVal = 10;
		}else{
			videoBoostVal = 1;
		}

		if(userData.data.boostOnTime > TimeHelper.TickSec()){
			shareBoostVal = 1.5f;
		}else{
			shareBoostVal = 1;
		}
			

		// The two boosts multiply. A base value of 20 with both active gives 20 * 10 * 1.5 = 300;
		// with neither active it stays 20.
		decimal clickMakeCount = userData.data.clickMakeCount * (decimal)videoBoostVal * (decimal)shareBoostVal;


		GameObject clickText = UGUITools.LoadAndAddChild(Main.instance.uiroot,"ClickText");
		clickText.transform.localPosition = new Vector3(0 , 300 , 0);
		ClickText ctext = clickText.GetComponent<ClickText>();
		// Shows, for example, "+300" followed by text entry 25 from TextData.
		ctext.Action("+" + string.Format("{0:#,0}",clickMakeCount) + TextData.MasterByID(25).text);

		// The text is yellow when either boost is active and white otherwise.
		if(videoBoostVal > 1 || shareBoostVal > 1){
			ctext.SetTextColor(new Color(1f,1f,0f,1f));
		}else{
			ctext.SetTextColor(Color.white);
		}


		// The same boosted amount goes into the current, total, click-made and ranking totals,
		// while the click count rises by exactly 1.
		userData.data.currentCookieCount  += clickMakeCount;
		userData.data.totalCookieCount    += clickMakeCount;
		userData.data.totalClickCount     += 1 ;
		userData.data.totalClickMakeCount += clickMakeCount;

		UserData.instance.data.rankingCookie += clickMakeCount;

		GameObject[] centerCoin = GameObject.FindGameObjectsWithTag("center_coin");

		foreach(GameObject obj in centerCoin){
			StartCoroutine(centerCoinActin(obj));
		}
			
		// All work above runs on the tap's frame; this yield only ends the coroutine.
		yield return null;
	}


	/// <summary>
	/// The coin shrinks to 0.33 for 0.05 s and then ends at 0.35, the scale it is expected to rest
	/// at.
	/// </summary>
	IEnumerator centerCoinActin(GameObject obj){
		obj.transform.localScale = new Vector3(0.33f , 0.33f , 1f);
		yield return new WaitForSeconds(0.05f);
		obj.transform.localScale = new Vector3(0.35f , 0.35f , 1f);

	}

	IEnumerator FallTapCoin(){

		// Spawns above the view, at an x drawn from the range bounded by 3.5 and -3.5 and a y from
		// 4.7 to 5.7 world units.
		GameObject coin = (GameObject)Instantiate(Resources.Load<GameObject>("TapFallCoin") , (Vector3)new Vector2(Random.Range(3.5f , -3.5f) , Random.Range(4.7f , 5.7f))  , Quaternion.Euler(Vector3.zero) );
		
		coin.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("coin_"+Main.instance.getFallCoinNo());
		coin.GetComponent<SpriteRenderer>().sortingOrder = order;

		// After 9990 the order wraps back to 9000.
		order ++;
		if(order > 9990){
			order = 9000;
		}

		yield return null;
	}

}
