/*
 * One of four upgrade slots; itemLevel indexes teaItemLevel, where 0 draws a question-mark
 * background, 1 a buyable item and 2 a bought one. Setup picks the background and foreground
 * sprites for that state, and OnClick opens RepelItemWinController for any slot whose state is not
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepelItem : MonoBehaviour {

	public int itemLevel;
	public Image BGImage;
	public Image FGImage;

	void Start () {
	}

	public void Setup () {
		string spriteName = string.Empty;
		string falseName = string.Empty;

		if (UserData.instance.data.teaItemLevel [itemLevel] == 0) {

      // Unlocks this slot once the previous one is bought. Because the state checks below run in
      // sequence, a slot promoted here is drawn as buyable in the same call.
      if (itemLevel > 0 && UserData.instance.data.teaItemLevel [itemLevel-1] == 2){
        //前に買えたなら
        UserData.instance.data.teaItemLevel [itemLevel] = 1;
      }

			BGImage.sprite = Resources.Load<Sprite> ("Menhera_IF_icon_back_hatena");
			FGImage.gameObject.SetActive (false);

		}

		if (UserData.instance.data.teaItemLevel [itemLevel] == 1) {

			BGImage.sprite = Resources.Load<Sprite> ("Menhera_IF_icon_back");
			// The "b" suffix is appended to the sprite name for buyable items, for example
			// "Facility/Money_IF_bone_04b".
			falseName = "b";
			FGImage.gameObject.SetActive (true);


		}

		if (UserData.instance.data.teaItemLevel [itemLevel] == 2) {

			BGImage.sprite = Resources.Load<Sprite> ("Menhera_IF_icon_back");
			FGImage.gameObject.SetActive (true);

		} 

		if (itemLevel == 0) {

			spriteName = "Money_IF_bone_02"; 

		} else  if (itemLevel == 1) {

			spriteName = "Money_IF_bone_04"; 

		} else  if (itemLevel == 2) {

			spriteName = "Money_IF_bone_06"; 

		} else {

			// Every level above 2 uses this image.
			spriteName = "Money_IF_bone_08"; 

		}

		FGImage.sprite = Resources.Load<Sprite>("Facility/" + spriteName + falseName);
	}


	public void OnClick() {

    // Slots in state 0 ignore clicks.
    if (UserData.instance.data.teaItemLevel [itemLevel] == 0) {
      return;
    }

		GameObject RepelItemWindow = UGUITools.LoadAndAddChild (Main.instance.uiroot, "RepelItemWindow");
		RepelItemWindow.transform.localPosition = Vector3.zero;

		RepelItemWinController RepelItemWinController = RepelItemWindow.GetComponent<RepelItemWinController>();	
		RepelItemWinController.onBuyFinished += OnBuyFinished;	
		RepelItemWinController.Setup (itemLevel);


	}


	void OnBuyFinished() {

	}

	// Update is called once per frame
	void Update () {
	
	}
}
