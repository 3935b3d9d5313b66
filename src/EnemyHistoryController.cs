/*
 * Shows recent enemy visits each time the object is enabled, by filling up to four history slots
 * from UserData.friendHistory. Each entry is read as time at index 0, enemy id at 1 and damage at
 * 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHistoryController : MonoBehaviour {

	public GameObject[] historyItem;

	void Start () {
	
	}

	// OnEnable is called just after the object is enabled
	void OnEnable () {
		Setup();
	}

	public void Setup() {
		Debug.Log("EnemyHistoryLen:" + UserData.instance.data.friendHistory.Length);
		for (int i = 0; i < UserData.instance.data.friendHistory.Length; i++) {
			if (i == 4) {
				break;
			}

			EnemyHistoryItem script = historyItem[i].GetComponent<EnemyHistoryItem>();
			// An empty entry neither activates nor sets up its slot.
			if (UserData.instance.data.friendHistory[i].Length > 0) {
				historyItem[i].SetActive(true);
				script.Setup((int)UserData.instance.data.friendHistory[i][1], UserData.instance.data.friendHistory[i][0], UserData.instance.data.friendHistory[i][2]);
			}
		}
	}

	void Update () {
	
	}
}
