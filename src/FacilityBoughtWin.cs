/*
 * Pop-up shown after a facility's first purchase. Setup hides two ad icons, shows the facility's
 * text and its first item image, and scales the window in over 0.2 s. Closing advances the
 * tutorial from 81 to 90, scales the window out and shows the icons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacilityBoughtWin : MonoBehaviour {

	public Text description;
	public FacilityData facilityData;
	public Image itemImg;
	public GameObject win;
	public GameObject haloImg;


	void Start () {
	
	}

	public void Setup(FacilityData data) {
		AdsController.instance.IconHide1();
		AdsController.instance.IconHide2();

		facilityData = data;
		description.text = facilityData.text;

		string imgName = "Facility/Money_IF_Item_" + facilityData.id.ToString().PadLeft(2, '0') + "_01";
		itemImg.sprite = Resources.Load<Sprite>(imgName);

		iTween.ScaleTo(win, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2f, "easetype", iTween.EaseType.linear));
	}

	void Update () {
	
	}

	public void OnClickClose() {
		
		if (UserData.instance.data.tutoProgress == 81) {
			UserData.instance.data.tutoProgress = 90;
		}

		iTween.ScaleTo(win, iTween.Hash("x", 0.0f, "y", 0.0f, "time", 0.2f, "easetype", iTween.EaseType.linear));
		// The 0.2 s delay matches the shrink tween, so the window is removed only after it has
		// visibly closed.
		Destroy(gameObject, 0.2f);

		AdsController.instance.IconShow1();
		AdsController.instance.IconShow2();

	}

}
