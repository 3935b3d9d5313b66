/*
 * Shows the ranking list for the selected week. Setup runs on enable and when the week is toggled:
 * it cancels any load in progress, clears the scroll content, downloads the top entries as JSON
 * and builds one RankingItem row per entry, filling the player's own panel when a row's uniqueKey
 * matches the device id. If the player is not in the list, LoadMyRank fetches the player's score
 * and then the rank for that score. Each request is polled by ResponceCheckForTimeOutWWW, which
 * shows the error window when its time limit runs out.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using UnityEngine.UI;

public class RankingWinController : MonoBehaviour {

	public static RankingWinController instance;
	public string myRank;
	public GameObject Content;
  public GameObject proccessing;

	int activeCol;
	int lastWeekCol;

  public Text myRankText;
  public Text myNameText;
  public Text myScoreText;

	public GameObject errorMsgWin;

  public Text weekLabel;

  //順位
  public decimal myScore;
  /// <summary>
  /// Sent to the server as the week parameter and used to pick the label; OnClickWeekChange flips
  /// it between 0 and 1.
  /// </summary>
  public int week = 0;

  void Awake() {
    instance = this;
  }
  void Start() {
      
  }

  public void OnEnable() {
    Setup();
  }

  public void Setup() {
    // Stopping first keeps two loads from adding rows to the same Content when the week is toggled
    // during a download.
    StopAllCoroutines ();
    StartCoroutine (LoadTopRanking ());
  }

  IEnumerator LoadTopRanking() {

    //初期化処理
    errorMsgWin.SetActive(false);
	  bool rankInFlg = false;
	  myScoreText.text = string.Empty;
	  myRank = string.Empty;
    myRankText.text = string.Empty;

    myScore = 0;



    if (week == 0) {
      weekLabel.text = TextData.MasterByID(61).text;
    } else {
      weekLabel.text = TextData.MasterByID(62).text;
    }


		//Clear ScrollView
		foreach (Transform child in Content.transform) {
			Destroy (child.gameObject);
		}

		//ローディングアイコン表示
		proccessing.SetActive(true);

    Debug.Log ("Get Ranking Data");

		string dataUrl = "http://game-server.example/moneyclicker/Ranking/?week="+week+"&dummy="+TimeHelper.TickSec();
    Debug.Log (dataUrl);
    //get from web
    using (WWW www = new WWW(dataUrl)) {

      //待つで。
      yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 10.0f));
      // On a timeout the error window is already showing, but this still waits for the request
      // itself to finish.
      yield return www;
      if (www.error == null) {
        // On failure Masters keeps its previous value, so the rows below come from the last
        // successful load, or there are none if it is null.
        RankingData.Masters = LitJson.JsonMapper.ToObject<RankingData[] >(www.text);       
      } else {
        ErrorProcess();
      }
    }

    int rank = 1;
    // Rows are placed by hand, starting at y = -37 and moving 85 lower for each row, so rank 3
    // sits at -207.
    float posY = -37f;

    foreach (RankingData data in RankingData.Masters ?? new RankingData[0]){

      GameObject rankingItemObj = UGUITools.LoadAndAddChild( Content,"RankingItem");
 
      RankingItem item = rankingItemObj.GetComponent<RankingItem>();
      item.userName.text =  data.userName;
      item.rank.text =  rank.ToString()+"位";
      // The score arrives as a string; "#,0" adds thousands separators with no decimals, so
      // "1234567" becomes "1,234,567" before the suffix text.
      item.CookieCount.text = string.Format("{0:#,0}", decimal.Parse(data.score) ) + TextData.MasterByID(25).text;
      rankingItemObj.transform.localPosition = new Vector3(-85f,posY,0);

      if (data.uniqueKey == ParseController.instance.deviceId) {
        myScore = decimal.Parse(data.score);
        myScoreText.text =  string.Format("{0:#,0}", myScore ) + TextData.MasterByID(25).text;
        myNameText.text = UserData.instance.data.userName;
		    myRank = rank.ToString();
        myRankText.text = myRank+"位";
        rankInFlg = true;
      }
      posY -= 85f;

      rank++;
    }

	// LoadMyRank runs as its own coroutine, so the StopAllCoroutines call in Setup also cancels
	// it.
	if (!rankInFlg) {
	  Debug.Log ("*********************** LoadMyRank *******************");
      StartCoroutine (LoadMyRank ());
	}
	// The loading icon is hidden right away, before LoadMyRank has finished.
	proccessing.SetActive(false);
 }



  public void OnClickWeekChange() {
    week = (week == 0) ? 1 : 0;
    Setup();
  } 

  /// <summary>
  /// Makes two requests in sequence: the player's score for the week, then the rank for that score.
  /// If the first request fails, the second is never made.
  /// </summary>
  IEnumerator LoadMyRank(){

    string url = "http://game-server.example/moneyclicker/Ranking/getmyscore?uniqueKey=" + ParseController.instance.deviceId + "&week=" + week + "&dummy="+TimeHelper.TickSec();
		myScore = new decimal (0);
    myRank = string.Empty;



    using (WWW www = new WWW(url)) {

			//待つで。
      yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 5.0f));        
			yield return www;
			if (www.error == null) {
				// The response body is parsed as a bare decimal number.
				myScore = decimal.Parse (www.text);
        myScoreText.text = string.Format("{0:#,0}", myScore) + TextData.MasterByID(25).text;
        myNameText.text =  UserData.instance.data.userName;
			} else {
        ErrorProcess();
        yield break;
			}
		}
    GC.Collect();

    //順位取得
    url = "http://game-server.example/moneyclicker/Ranking/getmyrank?score=" + myScore +"&week="+ week + "&dummy="+TimeHelper.TickSec();
    using (WWW www = new WWW(url)) {

      //待つで。
      yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 5.0f));        
      yield return www;
      if (www.error == null) {
			myNameText.text =  UserData.instance.data.userName;
			myRank = www.text;
			myRankText.text = myRank+"位";
      } else {
        ErrorProcess();
      }
    }
    GC.Collect();
    yield return null;

	}

	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Polls once per frame until the request is done or timeout seconds have passed. On a timeout it
  /// shows the error window but does not abort the request, so the caller's next yield still waits
  /// for it.
  /// </summary>
  IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout)
  {
    float requestTime = Time.time;
    while (!www.isDone)
      if (Time.time - requestTime < timeout)
        yield return null;
      else
      {
        Debug.LogWarning("TimeOut");
        ErrorProcess();
        break;
      }
    yield return null;
  }

  void ErrorProcess() {
    //ランキング情報の取得に失敗したときの処理
    errorMsgWin.SetActive (true);
  }

}
