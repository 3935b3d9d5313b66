/*
 * Once a second, after tutoProgress reaches 999 and feverTutoFlg is set, shows the video ad button
 * if either network has a video ready and both videoBoostAvailavleTime and videoBoostOnTime are in
 * the past. A shown button hides itself after 60 seconds and then sets a two-minute wait before it
 * can return. Clicking it opens ShowCMDialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowVideoButton : MonoBehaviour {

  public static ShowVideoButton instance;

  public GameObject videoButton;

  public float showTime;

  private float sec;

  void Awake() {
    instance = this;
  }

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
      //チュートリアル中などだと表示されない。
    sec += Time.deltaTime;

    //表示していない
    if (sec > 1.0f) {
      // The checks below run at most once per second, not every frame.
      sec = 0;
      if (!videoButton.activeSelf  && UserData.instance.data.tutoProgress == 999
       && UserData.instance.data.feverTutoFlg == true) { 
     
          if (
            (TapjoyIntegration.placementVideo != null && TapjoyIntegration.placementVideo.IsContentReady())
            ||
            (AdStirIntegration.instance != null && AdStirIntegration.instance.loaded)
          ) {

              if (UserData.instance.data.videoBoostAvailavleTime < TimeHelper.TickSec() &&  UserData.instance.data.videoBoostOnTime < TimeHelper.TickSec()    ) {
                videoButton.SetActive (true);
                // This timer is not cancelled elsewhere in this class, so the button hides 60
                // seconds later even if it was clicked.
                StartCoroutine (TimeoutForHidden ());                     
              }  
          } else {

          }   

      }
    }  
  }


  IEnumerator TimeoutForHidden () {
    Debug.Log ("************** TimeoutForHidden *************************");

  
    yield return new WaitForSeconds (60);
    Debug.Log ("************** TimeoutForHidden 60sec *************************");
    videoButton.SetActive(false);

    // A wait already pending, such as the 60 seconds set by ShowCMDialog.OnClickNo, is kept;
    // otherwise the next showing is delayed by 120 seconds.
    if ( UserData.instance.data.videoBoostAvailavleTime <  TimeHelper.TickSec() ) {
      UserData.instance.data.videoBoostAvailavleTime = TimeHelper.TickSec() + 60L*2;
      Debug.Log ("次の動画ブーストまでの秒数：" + (UserData.instance.data.videoBoostAvailavleTime - TimeHelper.TickSec()));
      UserData.Save ();
    }
  
    yield return null;
  }

  void OnEnable() {

  }

  public void OnClick() {
    UGUITools.LoadAndAddChild ( Main.instance.uiroot,  "ShowCMDialog");

  }

}
