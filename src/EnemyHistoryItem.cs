/*
 * Formats one enemy-history row and opens that enemy's detail window when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHistoryItem : MonoBehaviour {

	public Text historyDateText;
	public Text damageText;
	public int enemyId = 0;

	void Start () {
	
	}

	public void Setup(int id, long historyTime, long damage) {
		enemyId = id;
		// historyTime is taken as whole seconds since year 1; for example, 86,400 gives 01/02
		// 00:00.
		System.DateTime date = new System.DateTime(historyTime * System.TimeSpan.TicksPerSecond);
		historyDateText.text = date.ToString("MM/dd HH:mm");
		// The damage is shown with a leading minus and a yen suffix after toJPNumber formats it.
		damageText.text = "-" + string.Format("{0:#,0}円", NumberFormatHelper.toJPNumber(damage));
		GetComponent<Image>().sprite = Resources.Load<Sprite>("Money_IF_jama_0" + enemyId + "_01");
	}

	void Update () {
	
	}

	public void OnClick() {
		GameObject win = UGUITools.LoadAndAddChild(Main.instance.uiroot, "EnemyWindow");
		win.transform.localPosition = Vector3.zero;
		EnemyWinController script = win.GetComponent<EnemyWinController>();
		// Uses the id stored by Setup, so Setup must have run before the row is clicked.
		script.Setup(this.enemyId);
	}
}
