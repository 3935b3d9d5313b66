/*
 * Lists every held capital item (slot value above 1) as a sellable row. It rebuilds the list after
 * each sale and shows NothingMessage when no rows exist. Setup hides the two ad icons, and closing
 * restores them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapitalListController : MonoBehaviour {

	public GameObject content;
	public Text NothingMessage;
	
	void Start () {
		
	}
	
	public void Setup() {

		AdsController.instance.IconHide1 ();
		AdsController.instance.IconHide2 ();

		float y = 0;
		int objectCount = 0;
		int hitCount = 0;

		// Old rows are destroyed first. Unity removes them at the end of the frame.
		foreach (Transform child in content.transform) {				//読み込む前に全て削除
			GameObject.Destroy(child.gameObject);

		}
		for (int i = 0; i < UserData.instance.data.capitalItemValue.Length; i++) {
			if (UserData.instance.data.capitalItemValue [i] > 1) {

				objectCount++;
				GameObject obj = UGUITools.LoadAndAddChild (content, "CapitalListRow");
				var script = obj.GetComponent<CapitalRow> ();
				script.onSold += delegate {
					OnSold ();
				};
				// Rows take 1-based ids, and CapitalRow subtracts 1 to index the slot.
				script.Setup (i+1);

				hitCount++;
				y = y - 100;
			}
		}

		if (objectCount == 0) {
			NothingMessage.gameObject.SetActive (true);
		} else {
			NothingMessage.gameObject.SetActive (false);
		}
	}

	private void OnSold(){
		Setup ();
	}

	public void OnClickClose(){
		AdsController.instance.IconShow1 ();
		AdsController.instance.IconShow2 ();
		Destroy(gameObject);
	}
	
	void Update () {
		
	}
}
