/*
 * Confirmation for watching a video ad. Yes hides the video button, sets ShowVideoFlg, mutes the
 * BGM and plays a video from one of two ad networks: AdStir first when movieData.id is 1, Tapjoy
 * first otherwise, with the other network as fallback. No hides the button and holds it back for
 * 60 seconds.
 */
using UnityEngine;

public class ShowCMDialog : MonoBehaviour {
  

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {


  }

  public void OnClickYes() {

    Debug.Log("**************** ShowCMDialog OnClickYes****************");

    ShowVideoButton.instance.videoButton.SetActive (false);
    AdsController.instance.ShowVideoFlg = true;

    BGMManager.instance.Mute(true);

    // The two branches mirror each other: each tries the preferred network first, then the other
    // one.
    if (AdsController.instance.movieData.id != 1 ) {
      Debug.Log("**************** Tapjoy優先****************");
      if (TapjoyIntegration.placementVideo != null && TapjoyIntegration.placementVideo.IsContentReady()) {
        TapjoyIntegration.showVideoContent();
      } else if (AdStirIntegration.instance != null && AdStirIntegration.instance.loaded) {
      AdStirIntegration.instance.Show ();
      } else {
        // No video to show: nothing would call back to lift these.
        BGMManager.instance.Mute(false);
        AdsController.instance.ShowVideoFlg = false;
      }

    } else if (AdsController.instance.movieData.id == 1 ) {
      Debug.Log("**************** AdStir優先****************");
      if (AdStirIntegration.instance != null && AdStirIntegration.instance.loaded) {
        AdStirIntegration.instance.Show ();
      } else if (TapjoyIntegration.placementVideo != null && TapjoyIntegration.placementVideo.IsContentReady()) {
        TapjoyIntegration.showVideoContent();
      } else {
        // Same undo as in the other branch, for when neither network has a video ready.
        BGMManager.instance.Mute(false);
        AdsController.instance.ShowVideoFlg = false;
      }
    }

    Destroy(gameObject);
  }

  public void OnClickNo() {
    ShowVideoButton.instance.videoButton.SetActive (false);
    // ShowVideoButton shows the button again only after videoBoostAvailavleTime has passed, so
    // this gives a 60-second pause.
    UserData.instance.data.videoBoostAvailavleTime = TimeHelper.TickSec() + 60L;
    Destroy(gameObject);
  }
}
