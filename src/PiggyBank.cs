/*
 * Drives the piggy-bank sprite the player taps to spend cookies on tapItemLevel. OnClickTapLevelUp
 * screens out blocked clicks; TapLevelUpAction then charges tapItemPrice, raises tapItemLevel and
 * clickMakeCount, recomputes the price in updateTapItemPrice and may start pigLevelUpAnim. Setup
 * derives the sprite tier pigLevel from tapItemLevel and loads "Chokinbako" plus that number.
 * animFlg and pigLvupAnimFlg are shared by the squash bounce, the level-up sequence and the click
 * guard, so pigAnimCo does nothing while either sequence holds animFlg. From tapItemLevel 1200,
 * Update cross-fades to a random tier about every 20 seconds through pigChange.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class PiggyBank : MonoBehaviour {

    /// <summary>
    /// Set in Awake; PostCoin reaches this component through it to start the bounce.
    /// </summary>
    public static 	PiggyBank 	instance;

    /// <summary>
    /// Cached from UserData.instance in Awake, so UserData.instance must already exist when this
    /// component wakes.
    /// </summary>
    private 		UserData 	userData;
    public 			GameObject 	postCoinAnchor;
    public 			GameObject 	jumpCoinAnchor;
    public 			GameObject 	PopAnchor;
    public 			Image 		pigImage;
    public 			Image 		pigImage2;
    /// <summary>
    /// True while pigAnimCo or pigLevelUpAnim runs; pigAnimCo returns at once while it is set.
    /// </summary>
    public 			bool 		animFlg;

    /// <summary>
    /// Set only during the level-up sequence; it blocks further purchases and is the value
    /// pigAnimCo hands animFlg back to.
    /// </summary>
    public 			bool		pigLvupAnimFlg;
    public 			bool 		damageAnimFlg;

    /// <summary>
    /// Keeps Tutorial800 from opening again on later clicks, since feverTutoFlg is not changed
    /// here.
    /// </summary>
    public 			bool 		tutoWinOpenFlg;

    /// <summary>
    /// Sprite tier, 1 to 6; the sprite name is "Chokinbako" followed by this number.
    /// </summary>
    public 			int 		pigLevel;
    private 		string 		pigImgName = "Chokinbako";
    /// <summary>
    /// Seconds accumulated by Update toward the next pigChange.
    /// </summary>
    private 		float 		pigRotateSec;

    public 			Image 		effectBG;
    public 			GameObject 	effectLight;
    /// <summary>
    /// Cleared when pigLevelUpAnim starts and set near its end to stop RainbowAnim.
    /// </summary>
    private 		bool		rainbowFlg;


    // Use this for initialization
    private void Awake () {
        // Assigned in Awake so PostCoin and others can use it before any Start runs.
        instance = this;
        userData        = UserData.instance;
    }

    // Use this for initialization
    void Start () {
        Setup();
    }

    /// <summary>
    /// Resets the tint and picks pigLevel from thresholds 100, 200, 300, 500 and 1000; at 1200 or
    /// more the tier is random from 1 to 6, because the int Random.Range excludes its upper bound.
    /// Example: tapItemLevel 250 fails the 1200, 1000, 500 and 300 tests, passes 200, so pigLevel
    /// is 3 and "Chokinbako3" is loaded.
    /// </summary>
    public void Setup(){

        pigImage.color = Color.white;
        pigLevel 			= 1;
        if(UserData.instance.data.tapItemLevel >= 1200){
            pigLevel = UnityEngine.Random.Range(1,7);
        }else if(userData.data.tapItemLevel >= 1000){
            pigLevel = 6;
        }else if(userData.data.tapItemLevel >= 500){
            pigLevel = 5;
        }else if(userData.data.tapItemLevel >= 300){
            pigLevel = 4;
        }else if(userData.data.tapItemLevel >= 200){
            pigLevel = 3;
        }else if(userData.data.tapItemLevel >= 100){
            pigLevel = 2;
        }

        pigImgName      = "Chokinbako" + pigLevel;
        pigImage.sprite = Resources.Load<Sprite>(pigImgName);
    }

    /// <summary>
    /// Level-up sequence of about 3.8 s: 0.3 s of rainbow flicker, a 2.5 s shake while the light
    /// and background fade in, then Setup loads the new tier and the background fades out over 1 s.
    /// Both flags stay set throughout, so purchases and bounces are ignored until it ends.
    /// </summary>
    IEnumerator pigLevelUpAnim(){

        animFlg = true;
        pigLvupAnimFlg = true;


        rainbowFlg = false;

        // The background is made fully transparent before it is activated so it does not appear at
        // full opacity.
        effectBG.color = new Color(1,1,1,0);
        effectBG.gameObject.SetActive(true);

        StartCoroutine(RainbowAnim());

        effectLight.GetComponent<HoushaRot>().rotVal = -200;
        yield return new WaitForSeconds(0.3f);

        // ３）なでなでする前に、チャリーンサウンドを再生しとく
        SoundEffect.Play("se_open");

        // なでなでする
        iTween.ShakeRotation(this.gameObject, iTween.Hash(new object[] { "z", 10f, "time", 5f*0.5f,  "easetype", iTween.EaseType.linear }));


        effectLight.gameObject.SetActive(true);
        effectLight.GetComponent<Image>().color = new Color(1,1,0,0);
        effectLight.GetComponent<FadeUIImage>().Fade(0f, 1f, 1f);
        effectBG.GetComponent<FadeUIImage>().Fade(0, 1, 5f * 0.4f);

        // 5f * 0.5f equals the shake time, so the new sprite appears when the shake ends.
        yield return new WaitForSeconds(5f * 0.5f);

        rainbowFlg = true;
        effectLight.gameObject.SetActive(false);
        // Recomputes pigLevel from tapItemLevel; at the exact thresholds TapLevelUpAction uses,
        // this gives the same tier it assigned. Its white tint replaces the last rainbow colour,
        // and because RainbowAnim checks the flag before each change, no colour follows.
        Setup();
        effectBG.GetComponent<FadeUIImage>().Fade(1, 0, 1);

        yield return new WaitForSeconds(1f);
        effectBG.gameObject.SetActive(false);
        animFlg = false;
        pigLvupAnimFlg = false;

        yield return null;
    }

    /// <summary>
    /// Recolours pigImage with a random one of the six colours every 0.01 s until rainbowFlg is
    /// set.
    /// </summary>
    IEnumerator RainbowAnim(){
        Color[] rainbow = {Color.red, Color.blue, Color.yellow, Color.green, Color.cyan, Color.magenta};

        while(true){
            if(rainbowFlg){
                yield break;
            }
            pigImage.color = rainbow[UnityEngine.Random.Range(0,rainbow.Length)];
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Called by PostCoin when its coin animation ends; the coroutine decides whether a bounce may
    /// run.
    /// </summary>
    public void pigAnim () {
        StartCoroutine(pigAnimCo());
    }


    /// <summary>
    /// Squash-and-stretch bounce: scales to 1.2 x 0.7, then 0.75 x 1.25, then back to 1 x 1, each
    /// step 0.15 s, 0.45 s in all.
    /// </summary>
    IEnumerator pigAnimCo () {
        if(animFlg){
            yield break;
        }
        animFlg = true;

        iTween.ScaleTo(this.gameObject, iTween.Hash(new object[] { "x",1.2f, "time", 0.15f, "y",0.7f, "islocal", true,  "easetype", iTween.EaseType.linear }));
        yield return new WaitForSeconds(0.15f);
        iTween.ScaleTo(this.gameObject, iTween.Hash(new object[] { "x", 0.75f, "time", 0.15f, "y",1.25f, "islocal", true, "easetype", iTween.EaseType.linear }));
        yield return new WaitForSeconds(0.15f);
        iTween.ScaleTo(this.gameObject, iTween.Hash(new object[] { "x", 1f , "time", 0.15f, "y",1f, "islocal", true,  "easetype", iTween.EaseType.linear }));
        yield return new WaitForSeconds(0.15f);

        // A level-up started meanwhile keeps holding animFlg until it ends.
        animFlg = pigLvupAnimFlg;
    }

    // upgrade button
    public void OnClickTapLevelUp(){

        if(userData.data.comingEnemy > 0){
            return;
        }

        // Tutorial gate: clicks pass once tutoProgress reaches 250 or when it is exactly 30; for
        // example, tutoProgress 100 returns here.
        if(userData.data.tutoProgress < 250 && userData.data.tutoProgress != 30){
            return;
        }

        // While pigLevelUpAnim holds pigLvupAnimFlg, no new purchase starts.
        if(pigLvupAnimFlg){
            return;
        }
        StartCoroutine(TapLevelUpAction());
    }

    /// <summary>
    /// One purchase. The amount added to clickMakeCount is the tapItemLevelIncremental chosen on
    /// the previous purchase, so a new increment tier takes effect from the next click.
    /// </summary>
    IEnumerator TapLevelUpAction(){

        // Not enough cookies: the cost text flashes red and the coroutine stops before anything is
        // charged.
        if(UserData.instance.data.tapItemPrice > userData.data.currentCookieCount){
            Main.instance.nextCostText.GetComponent<TextFlasher>().Flash(Color.red, 0.2f, 2);
            yield break;
        }
        SoundEffect.Play("Se_buta");

        // insert coin.
        GameObject postCoin = UGUITools.LoadAndAddChild(postCoinAnchor, "PostCoin");
        // The coin animation ends by calling pigAnim through PiggyBank.instance.
        postCoin.GetComponent<PostCoin>().Anim();


        userData.data.currentCookieCount -= UserData.instance.data.tapItemPrice;
        userData.data.tapItemLevel++;



        // Level-ups fire only when tapItemLevel lands exactly on 100, 200, 300, 500 or 1000; the
        // pigLevel check skips the animation if that tier is already shown.
        if(userData.data.tapItemLevel == 1000){
            if(pigLevel != 6){
                pigLevel = 6;
                StartCoroutine(pigLevelUpAnim());

            }
        }else if(userData.data.tapItemLevel == 500){
            if(pigLevel != 5){
                pigLevel = 5;
                StartCoroutine(pigLevelUpAnim());
            }
        }else if(userData.data.tapItemLevel == 300){
            if(pigLevel != 4){
                pigLevel = 4;
                StartCoroutine(pigLevelUpAnim());
            }
        }else if(userData.data.tapItemLevel == 200){
            if(pigLevel != 3){
                pigLevel = 3;
                StartCoroutine(pigLevelUpAnim());
            }
        }else if(userData.data.tapItemLevel == 100){
            if(pigLevel != 2){
                pigLevel = 2;
                StartCoroutine(pigLevelUpAnim());
            }
        }

        // Read before the counters change so it can be compared with the value read after them.
        int oldCenterCoin = Main.instance.getCenterCoinNo();

        userData.data.clickMakeCount += userData.data.tapItemLevelIncremental;

        // update frequency
        if(userData.data.clickMakeCount < 100){
            // Example: clickMakeCount 99 plus 1 gives 100, which fails the below-100 test and
            // passes the below-1000 test, so the next purchase adds 5.
            userData.data.tapItemLevelIncremental = 1;
        }else if(userData.data.clickMakeCount < 1000){
            userData.data.tapItemLevelIncremental = 5;
        }else if(userData.data.clickMakeCount < 10000){
            userData.data.tapItemLevelIncremental = 10;
        }else if(userData.data.clickMakeCount < 100000){
            userData.data.tapItemLevelIncremental = 100;
        }else if(userData.data.clickMakeCount < 1000000){
            userData.data.tapItemLevelIncremental = 100;
        }else if(userData.data.clickMakeCount < 10000000){
            userData.data.tapItemLevelIncremental = 1000;
        }else{
            userData.data.tapItemLevelIncremental = 1000;
        }

        // show fukidashi
        GameObject fukidashiObj = UGUITools.LoadAndAddChild(PopAnchor, "Fukidashi");
        fukidashiObj.transform.localPosition = Vector3.zero;

        // Shows the running clickMakeCount total, not the amount just added, with group
        // separators, so 12345 becomes "+12,345" with a comma separator.
        fukidashiObj.GetComponent<Fukidashi>().PopText.text = String.Format("+{0:#,0}", (ulong)userData.data.clickMakeCount);


        // The price is derived from clickMakeCount, so it must be recomputed after the increment
        // above.
        updateTapItemPrice();

        int centerCoin = Main.instance.getCenterCoinNo();
        // The 1 s wait in this branch also delays the tutorial and completion checks below for
        // this purchase.
        if(oldCenterCoin != centerCoin){
            Main.instance.Housha.SetActive(false);
            Main.instance.centerCoin.GetComponent<CenterCoin>().UpAction(10f);

            yield return new WaitForSeconds(1f);
            Main.instance.MakeTapCoin(0f, 1.686f, Main.instance.getCenterCoinNo());
        }

        Debug.Log(userData.data.feverTutoFlg);
        // Tutorial800 opens once clickMakeCount reaches 50 while feverTutoFlg is still false.
        if(userData.data.clickMakeCount >= 50 && !userData.data.feverTutoFlg && !tutoWinOpenFlg){
            tutoWinOpenFlg = true;

            GameObject tutoObj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "Tutorial800");
            tutoObj.transform.localPosition = Vector3.zero;
        }

        // At tapItemLevel exactly 120, Tutorial6 opens only if facilitiesLevel indices 1 to 10 are
        // all zero; index 0 is not examined.
        if(userData.data.tapItemLevel == 120){
            bool flg = false;
            for(int i = 1; i < 11; i ++){
                if(userData.data.facilitiesLevel[i] > 0){
                    flg = true;
                }
            }
            if(!flg){
                GameObject Tuto6Obj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "Tutorial6");
                Tuto6Obj.transform.localPosition = Vector3.zero;
            }
        }

        if(userData.data.clickMakeCount >= 10000000){
            Main.instance.CheckComplete();
        }
    }

    /// <summary>
    /// The price is clickMakeCount times a multiplier chosen by inclusive upper bounds. Example:
    /// clickMakeCount 120 fails the 100 bound and passes the 500 bound, so the multiplier is 20 and
    /// tapItemPrice becomes 2400. Anything above 100000 uses 34.
    /// </summary>
    public void updateTapItemPrice(){
        int ratioBairitsu = 34;
        if(userData.data.clickMakeCount <= 5){
            ratioBairitsu = 2;
        }else if(userData.data.clickMakeCount <= 10){
            ratioBairitsu = 6;
        }else if(userData.data.clickMakeCount <= 50){
            ratioBairitsu = 9;
        }else if(userData.data.clickMakeCount <= 100){
            ratioBairitsu = 14;
        }else if(userData.data.clickMakeCount <= 500){
            ratioBairitsu = 20;
        }else if(userData.data.clickMakeCount <= 1000){
            ratioBairitsu = 22;
        }else if(userData.data.clickMakeCount <= 3000){
            ratioBairitsu = 27;
        }else if(userData.data.clickMakeCount <= 5000){
            ratioBairitsu = 31;
        }else if(userData.data.clickMakeCount <= 10000){
            ratioBairitsu = 32;
        }else if(userData.data.clickMakeCount <= 100000){
            ratioBairitsu = 33;
        }else if(userData.data.clickMakeCount <= 1000000){
            ratioBairitsu = 34;
        }else{
            ratioBairitsu = 34;
        }
        UserData.instance.data.tapItemPrice = ratioBairitsu * userData.data.clickMakeCount;
    }

    /// <summary>
    /// id 0 restores the plain sprite of the current tier, and any other id loads its "_b" variant,
    /// so the face follows pigImgName as Setup and pigChange update it.
    /// </summary>
    public void ChangeFace(int id){
        Debug.Log(id);
        Debug.Log(pigImgName);
        if(id == 0){
            pigImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(pigImgName);
        }else{
            pigImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(pigImgName + "_b");
        }
    }

    // sprinkle coin
    public void CoinSprinkle(){

        // なでなでする
        iTween.ShakeRotation(this.gameObject, iTween.Hash(new object[] { "z", 10f, "time", 1f,  "isloal", true, "easetype", iTween.EaseType.linear }));

        // Five JumpCoin objects start at the anchor and get a random upward force from 6000 to
        // 11999 and a sideways force from -6000 to 5999, so they scatter differently each time.
        for(int i = 0; i < 5; i ++){
            GameObject jumpCoin = UGUITools.LoadAndAddChild(jumpCoinAnchor, "JumpCoin");
            jumpCoin.transform.localPosition = Vector3.zero;
            jumpCoin.GetComponent<Rigidbody2D>().AddForce(Vector2.up * UnityEngine.Random.Range(6000,12000));
            jumpCoin.GetComponent<Rigidbody2D>().AddForce(Vector2.right * UnityEngine.Random.Range(-6000,6000));
        }
    }

    // Update is called once per frame
    void Update () {

        // The tier cycles only from tapItemLevel 1200; the timer resets once it passes 20, giving
        // one pigChange about every 20 s.
        if(userData.data.tapItemLevel >= 1200){
            pigRotateSec += Time.deltaTime;
            if(pigRotateSec > 20){
                pigRotateSec = 0;
                StartCoroutine(pigChange());
            }
        }
    }

    /// <summary>
    /// Cross-fade: pigImage2 fades in over the current sprite, then pigImage fades out, then
    /// pigImage takes the new sprite at full alpha and pigImage2 is hidden. When comingEnemy is
    /// positive it returns at once, and the timer is already reset, so the next try comes about 20
    /// s later.
    /// </summary>
    IEnumerator pigChange(){
        if(userData.data.comingEnemy > 0){
            yield break;
        }
        Debug.Log("pig image change!!!!");
        int nextLevel = 0;
        // Draws 1 to 5; a draw equal to pigLevel is moved up by one and wraps from 5 to 1. For
        // example, with pigLevel 3 a draw of 3 becomes 4.
        nextLevel = UnityEngine.Random.Range(1,6);

        if(nextLevel == pigLevel){
            nextLevel ++;
            if(nextLevel > 5){
                nextLevel = 1;
            }
        }

        pigImage2.sprite = Resources.Load<Sprite>("Chokinbako" + nextLevel);
        pigImage2.color = new Color(1,1,1,0);
        pigImage2.gameObject.SetActive(true);
        pigImage2.GetComponent<FadeUIImage>().Fade(0f, 1f, 0.9f);


        yield return new WaitForSeconds(1f);

        pigImage.GetComponent<FadeUIImage>().Fade(1f, 0f, 0.9f);

        yield return new WaitForSeconds(1f);


        pigImgName = "Chokinbako" + nextLevel;
        pigImage.sprite = Resources.Load<Sprite>(pigImgName);
        // Alpha goes back to 1 because the fade left pigImage transparent.
        pigImage.color = new Color(1,1,1,1);
        pigImage2.gameObject.SetActive(false);
        pigLevel = nextLevel;


        yield return null;
    }
}
