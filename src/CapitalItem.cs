/*
 * One tile in the capital grid. capitalItemValue per slot: 0 means never bought, 1 means sold, and
 * any larger value means held. Setup shows a "?" tile or the item itself, depending on the
 * previous slot. A click opens the detail window and subscribes to its purchase event, so the
 * whole grid is rebuilt afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapitalItem : MonoBehaviour {

	public Image BGImage;
	public Image FGImage;
	public GameObject lockObj;
	public GameObject badgeObj;
	public GameObject boughtObj;//取得済み画像

	public int itemLevel;
	public CapitalItemData capitalItemData;

	UserData userData;

	void Awake(){
		userData = UserData.instance;
	}

	void Start () {

	}

	public void Setup(CapitalItemData data){

		capitalItemData = data;
		// Level 0 is always revealed. Level n stays hidden while slot n-1 is 0. Example: values
		// [1,0,…] reveal tile 1 and hide tile 2.
		if (itemLevel > 0 && userData.data.capitalItemValue [itemLevel - 1] == 0) {
			BGImage.sprite = Resources.Load<Sprite> ("Menhera_IF_icon_back_hatena");//ハテナ
			FGImage.gameObject.SetActive (false); lockObj.SetActive (false); badgeObj.SetActive (false);
			boughtObj.SetActive (false);

		} else {
			BGImage.sprite = Resources.Load<Sprite> ("Menhera_IF_icon_back");
			// The id is padded to two digits, so id 3 loads "Money_IF_increase_03b".
			string spriteName = "Money_IF_increase_" + capitalItemData.id.ToString ().PadLeft (2, '0') + "b";
			FGImage.sprite = Resources.Load<Sprite> (spriteName);
			FGImage.gameObject.SetActive (true);      lockObj.SetActive (false);   badgeObj.SetActive (false);
			// The bought mark shows only while this slot holds a value above 1, meaning the item
			// is held.
			if (userData.data.capitalItemValue [itemLevel] > 1) {
				boughtObj.SetActive (true);
			} else {
				boughtObj.SetActive (false);
			}
		}
	}

	public void ItemOnClick(){
		// This is the same guard as in Setup, so hidden tiles ignore clicks.
		if (itemLevel > 0 && userData.data.capitalItemValue [itemLevel - 1] == 0) {
			return;
		}
		GameObject obj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "CapitalItemWindow");
		obj.transform.localPosition = Vector3.zero;
		var script = obj.GetComponent<CapitalItemWinController>();
		// The handler is attached before Setup, so the window always has a listener when it raises
		// onBuyFinished.
		script.onBuyFinished += delegate {
			OnBuyFinished();
		};
		script.Setup (itemLevel, capitalItemData);

		// The first click ever also stacks the capital explainer on top and saves the flag here.
		if (!userData.data.capitalTutoFlg) {
			userData.data.capitalTutoFlg = true;
			UserData.Save ();
			GameObject descriptionWin = UGUITools.LoadAndAddChild(Main.instance.uiroot, "CapitalDescriptionWin");//投資説明Win
			descriptionWin.transform.localPosition = Vector3.zero;
		}
	}

	private void OnBuyFinished(){
		Debug.Log ("OnBuyFinished");
		CapitalItemController.instance.Setup();
	}

	void Update () {

	}
	}
