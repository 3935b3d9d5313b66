/*
 * Shows lifetime statistics from the shared UserData record and offers a reset guarded by two
 * confirmations, plus a credits window. Awake caches UserData.instance, so that singleton must
 * exist before this component wakes. Update rewrites every text field each frame, so the display
 * follows the data without any explicit refresh. The reset path runs through two nested select
 * dialogs and then dataReset. dataReset deletes data through ParseController, sends a ranking
 * delete request, zeroes tutorial progress, saves, and reloads the Main scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StatusWinController : MonoBehaviour {

	public Text totalCookieCountText;
	public Text maxCookieText;
	public Text firstCookieTimeText;
	public Text totalClickMakeCountText;
	public Text totalClickCountText;
	public Text comeEnemyCountText;
	public Text repelEnemyCountText;
	public Text lostCookieCountText;

	private UserData userData;

	void Awake()
	{
		userData = UserData.instance;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// "{0:#,0}" groups thousands and shows no decimals, so 1234567 prints as 1,234,567 with
		// the culture's separator. The ulong cast drops any fraction before formatting.
		totalCookieCountText.text = string.Format("{0:#,0}",(ulong)userData.data.totalCookieCount);

		// firstCookieTime is stored in seconds from TimeHelper.TickSec, and multiplying by
		// TicksPerSecond turns it into DateTime ticks. Before the first counted tap it is 0, so
		// the field reads 0001/01/01 00:00:00.
		System.DateTime time = new System.DateTime(userData.data.firstCookieTime*System.TimeSpan.TicksPerSecond);
		firstCookieTimeText.text = time.ToString("yyyy/MM/dd HH:mm:ss");
		maxCookieText.text = string.Format("{0:#,0}",(ulong)userData.data.maxCookie);
		totalClickMakeCountText.text = string.Format("{0:#,0}",(ulong)userData.data.totalClickMakeCount);
		totalClickCountText.text = string.Format("{0:#,0}",userData.data.totalClickCount);
		comeEnemyCountText.text = string.Format("{0:#,0}",userData.data.comeEnemyCount);
		repelEnemyCountText.text = string.Format("{0:#,0}",userData.data.repelEnemyCount);
		lostCookieCountText.text = string.Format("{0:#,0}",userData.data.lostCookieCount);
	
	}

	public void  onClickReset(){
		Debug.Log("Reset Button Click");
		// dataReset runs only when both dialogs return true. Cancelling either dialog leaves all
		// data untouched.
		DialogManager.Instance.ShowSelectDialog(TextData.MasterByID(28).text,(bool result) => {
			if(result){
				DialogManager.Instance.ShowSelectDialog(TextData.MasterByID(29).text,(bool result2) => {
					if(result2){
							dataReset();
					}
				});
			}
			// Logs the first dialog's answer, whatever the second one returns.
			Debug.Log("result"+result);
		});
	}

	private void dataReset(){
		ParseController.instance.deleteData();
		// The coroutine runs on ParseController, which the scene reload right after keeps, so the
		// request can finish.
		ParseController.instance.StartCoroutine(DeleteRankingData());
		// Progress 0 restarts the tutorial chain. TapAction ignores taps while progress is from 20
		// to 249.
		userData.data.tutoProgress = 0;
		UserData.Save();
		// Reloading Main rebuilds the scene from the data saved just above.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main");

	}

	private IEnumerator DeleteRankingData()
	{
		// The current second count is appended, so successive requests never share a URL.
		string url = "http://mobile.game-server.example/moneyclicker/Ranking/deletemydata?uniqueKey="+ParseController.instance.deviceId +"&dummy=" + TimeHelper.TickSec();
		Debug.Log(url);
		// The using block disposes the request after the yield resumes, whether the request
		// succeeded or failed.
		using (WWW www = new WWW(url))
		{
			yield return www;
			if (www.error == null)
			{
            }
		}
	}

	public void OnClickCredit(){
		// The credits window is created under the main UI root, centred, and then initialised
		// through Setup.
		GameObject obj = UGUITools.LoadAndAddChild(Main.instance.uiroot,"CreditWin");
		obj.transform.localPosition = Vector3.zero;

		obj.GetComponent<CreditWinController>().Setup();
	}
}
