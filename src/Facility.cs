/*
 * One row in the facility list. Setup reads the level from facilitiesLevel using the 1-based id
 * minus one, picks the title, speed, price and background, rebuilds the level icons and has Main
 * recalculate. A click opens FacilityWindow and subscribes OnBuyFinished, which reruns Setup with
 * animFlg after each purchase. On the first purchase it closes the windows, lifts the wall and
 * then shows the bought window and the shop badge.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class Facility : MonoBehaviour {

	public FacilityData facilityData;

	public Image BGImage;
	public Text titleText;
	public Text speedText;
	public int level;
	public double speed;
	public decimal price;

	public GameObject ItemArea;
	public Image Wall;
	UserData userData;

	void Awake() {
		userData = UserData.instance;
	}

	void Start () {
	
	}

	public void Setup(FacilityData data, bool animFlg = false) {
		facilityData = data;

		// A power-up item level of 0 keeps the facility's base name; otherwise the matching item's
		// name is used.
		if (UserData.getItemLevel(facilityData.id) == 0) {
			titleText.text = facilityData.name;
		}
		else {
			titleText.text = PowerupItemData.MasterByFacilityAndLevel(facilityData.id, UserData.getItemLevel(facilityData.id)).name;
		}

		level = userData.data.facilitiesLevel[facilityData.id - 1];

		if (level == 0) {
			Wall.gameObject.SetActive(true);
		}
		else {
			Wall.gameObject.SetActive(false);
		}

		// With animFlg set, the wall stays up at level 1 so BuyFinishAction can slide it away.
		if (animFlg && level == 1) {
			Wall.gameObject.SetActive(true);
		}

		titleText.text = titleText.text + ":" + level.ToString();
		speed = FacilityData.getSpeed(facilityData.id - 1, level);
		price = FacilityData.getPrice(facilityData.id - 1, level);
		speedText.text = string.Format("{0:N1}円/秒", speed);

		BGImage.sprite = Resources.Load<Sprite>("Facility/Money_IF_Item_back_" + facilityData.id.ToString().PadLeft(2, '0'));

		refreshAllIcon();

		Main.instance.Calc();
	}

	void Update () {
	}

	public void OnClickBuy() {
		// && binds before ||, so a purchase is allowed only on facility 1 while tutoProgress is 70
		// to 90, or on any facility once it passes 250; for example, progress 100 blocks every
		// facility.
		if (userData.data.tutoProgress >= 70 && userData.data.tutoProgress <= 90 && facilityData.id == 1 || userData.data.tutoProgress > 250) {
			StartCoroutine(OnClickBuyCo());
		}
	}

	IEnumerator OnClickBuyCo() {

		if (userData.data.tutoProgress == 71) {
			userData.data.tutoProgress = 80;
		}

		GameObject facilityWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "FacilityWindow");
		facilityWinObj.transform.localPosition = Vector3.zero;
		FacilityWinController facilityWinController = facilityWinObj.GetComponent<FacilityWinController>();
		facilityWinController.Setup(facilityData);
		// The window invokes this event after a successful purchase, so the row refreshes itself.
		facilityWinController.onBuyFinished += OnBuyFinished;
		yield return null;
	}

	/// <summary>
	/// Returns the highest slot index, from 0 to 3, that holds the value 3, or 0 if none does.
	/// </summary>
	int getItemLevel() {
		int ret = 0;

		for (int i = 0; i < 4; i++) {
			if (UserData.instance.data.powerupItemLevel[facilityData.id - 1][i] == 3) {
				ret = i;
			}
		}
		
		return ret;
	}

	public void refreshAllIcon() {

		foreach (Transform n in ItemArea.transform) {
			Destroy(n.gameObject);
		}

		int facilityLevel = UserData.instance.data.facilitiesLevel[facilityData.id - 1];
		int itemLevel = getItemLevel();
		// Draws one icon per level; SetFacilityLevelIcon ignores levels above 50.
		for(int l = 0; l < facilityLevel; l++) {
			SetFacilityLevelIcon(l + 1, itemLevel);
		}
	}

	public void SetFacilityLevelIcon(int paramLevel, int itemLevel) {
		if (paramLevel > 50) {
			return;
		}

		userData = UserData.instance;

		Image item = UGUITools.LoadImageAndAddChild(ItemArea, "FacilityItem").GetComponent<Image>();
		// Each new icon becomes the first sibling, so it is drawn behind the icons added before
		// it.
		item.transform.SetAsFirstSibling();
		string imgName = "Facility/Money_IF_Item_" + facilityData.id.ToString().PadLeft(2, '0') + "_" + (itemLevel + 1).ToString().PadLeft(2, '0');
		item.name = "FacilityItem_" + paramLevel;

		item.GetComponent<Image>().sprite = Resources.Load<Sprite>(imgName);

		//get position
		int n = paramLevel - 1;
		// Rows hold ten icons 70 apart, every odd row shifts 10 right, and rows climb 17. For
		// example, level 15 gives n = 14, x = 280 + 10 = 290 and y = 17, which lands at (0, -60).
		int x = (70 * (n % 10)) + ((n / 10) % 2 * 10); 
		int y = ((n / 10) * 17);
		item.transform.localPosition = new Vector3(x - 290, y - 77, 0);
	}

	void OnBuyFinished() {
		Main.instance.Calc();

		Setup(facilityData, true);

		// Level 1 right after a purchase means the facility has just been bought for the first
		// time.
		if (level == 1) {
			GameObjectHelper.DestroyByTag("window");
			StartCoroutine(BuyFinishAction());
		}
	}

	IEnumerator BuyFinishAction() {

		iTween.MoveTo(Wall.gameObject, iTween.Hash("y", 250, "time", 2.0f, "islocal", true, "easetype", iTween.EaseType.linear));
		SoundEffect.Play("se_open");

		// Scrolling is locked for the 2.5 s while the wall rises, which covers the 2 s tween.
		FacilityController.instance.facilityScroll.vertical = false;
		yield return new WaitForSeconds(2.5f);
		FacilityController.instance.facilityScroll.vertical = true;

		GameObject boughtWin = UGUITools.LoadAndAddChild(Main.instance.uiroot, "FacilityBoughtWin");
		boughtWin.transform.localPosition = Vector3.zero;
		boughtWin.GetComponent<FacilityBoughtWin>().Setup(facilityData);
		Main.instance.itemBadge.SetActive(true);
		userData.data.shopBadgeFlg = true;
	}
}
