/*
 * Purchase window for one facility. Setup fills the title, description, level, cookie price,
 * crystal counts and image, and hides what is not yet available. OnClickBuy pays with cookies for
 * button 0 or crystals for button 1, raises the level and unlocks power-up slots. It then reruns
 * Setup to show the next price and raises onBuyFinished.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacilityWinController : MonoBehaviour {
	
	public FacilityData facilityData;
	public Text buttonText;
	public Text titleText;
	public Text levelText;
	public Text priceText;
	public Text crystalPriceText;
	public Text currenCrystalText;
	public Text descriptionText;
	public Image facilityImage;
	public GameObject buyButton;
	public GameObject crystalArea;

	public int level = 0;
	public double speed = 0;
	public decimal price = 0;

	public delegate void OnBuyFinished();
	public event OnBuyFinished onBuyFinished;

	UserData userData;

	void Awake() {
		userData = UserData.instance;
	}

	void Start () {
	
	}

	public void Setup(FacilityData data) {
		AdsController.instance.IconHide1();
		AdsController.instance.IconHide2();

		facilityData = data;

		if (UserData.getItemLevel(facilityData.id) == 0) {
			titleText.text = facilityData.name;
			descriptionText.text = facilityData.text;
		}
		else {
			titleText.text = PowerupItemData.MasterByFacilityAndLevel(facilityData.id, UserData.getItemLevel(facilityData.id)).name;
			descriptionText.text = PowerupItemData.MasterByFacilityAndLevel(facilityData.id, UserData.getItemLevel(facilityData.id)).facilityText;
		}
		level = userData.data.facilitiesLevel[facilityData.id - 1];
		speed = FacilityData.getSpeed(facilityData.id - 1, level);
		price = FacilityData.getPrice(facilityData.id - 1, level);

		levelText.text = level.ToString();
		priceText.text = string.Format("{0:#,0}円", price);
		currenCrystalText.text = TextData.MasterByID(27).text + userData.data.currentCrystal.ToString();
		crystalPriceText.text = facilityData.crystal.ToString();

		string hideStr = string.Empty;
		if (level == 0) {
			// At level 0, mode below 3 hides the title and mode below 1 also hides the
			// description; either case uses the "b" image. For example, mode 2 hides only the
			// title.
			if (facilityData.mode < 3) {
				titleText.text = "? ? ? ? ?";
				hideStr = "b";
			}
			if (facilityData.mode < 1) {
				descriptionText.text = "? ? ? ? ?";
				hideStr = "b";
			}

		}
		// For id 3 with item level 0 and no hiding, this loads Facility/Money_IF_Item_03_01.
		facilityImage.sprite = Resources.Load<Sprite>("Facility/Money_IF_Item_" + facilityData.id.ToString().PadLeft(2, '0') + "_" + ((UserData.getItemLevel(facilityData.id) + 1)).ToString().PadLeft(2, '0') + hideStr);
		// Index id - 2 is the previous facility; crystal buying needs it to be owned and
		// tutoProgress to be at least 250, and facility 1 skips the ownership check.
		if ((facilityData.id != 1 && userData.data.facilitiesLevel[facilityData.id - 2] == 0) || UserData.instance.data.tutoProgress < 250) {
			crystalArea.SetActive(false);
		}

		if (level >= 100) {
			crystalArea.SetActive(false);
			buyButton.SetActive(false);
		}

	}

	void Update () {
	
	}

	public void OnClickClose() {
		AdsController.instance.IconShow1();
		AdsController.instance.IconShow2();

		Destroy(gameObject);
	}

	public void OnClickBuy(int buttonId) {

		// Funds are checked before anything is deducted; a failed check flashes the relevant text
		// red and leaves all state unchanged.
		if (buttonId == 0 && price > userData.data.currentCookieCount) {
			Debug.Log("buy failed");
			priceText.GetComponent<TextFlasher>().Flash(Color.red, 0.2f, 2);
			SoundEffect.Play("se_error");
			return;
		}
		else if (buttonId == 1 && facilityData.crystal > userData.data.currentCrystal) {
			Debug.Log("buy failed crystal");
			SoundEffect.Play("se_error");
			currenCrystalText.GetComponent<TextFlasher>().Flash(Color.red, 0.2f, 2);
			return;
		}

		if (buttonId == 0) {
			userData.data.currentCookieCount = userData.data.currentCookieCount - price;
		}
		else {
			userData.data.currentCrystal = userData.data.currentCrystal - facilityData.crystal;
		}

		SoundEffect.Play("se_buy");
		level++;
		userData.data.facilitiesLevel[facilityData.id - 1] = level;

		if (level == 1) {
			// The first purchase marks slot 0 with 3, the value Facility.getItemLevel looks for,
			// and opens slot 1.
			userData.data.powerupItemLevel[facilityData.id - 1][0] = 3;
			userData.data.powerupItemLevel[facilityData.id - 1][1] = 1;
		}
		else {
			// Reaching exactly unlock1 or unlock2 opens slot 2 or 3 if it is still 0, and turns on
			// the shop badge.
			if (userData.data.facilitiesLevel[facilityData.id - 1] == facilityData.unlock1 && userData.data.powerupItemLevel[facilityData.id - 1][2] == 0) {
				userData.data.powerupItemLevel[facilityData.id - 1][2] = 1;
				Main.instance.itemBadge.SetActive(true);
				userData.data.shopBadgeFlg = true;
			}

			if (userData.data.facilitiesLevel[facilityData.id - 1] == facilityData.unlock2 && userData.data.powerupItemLevel[facilityData.id - 1][3] == 0) {
				userData.data.powerupItemLevel[facilityData.id - 1][3] = 1;
				Main.instance.itemBadge.SetActive(true);
				userData.data.shopBadgeFlg = true;
			}

			if (level >= 100) {
				crystalArea.SetActive(false);
				buyButton.SetActive(false);
			}

		}

		Setup(facilityData);
		// A subscriber must be attached first; Facility.OnClickBuyCo attaches one right after
		// Setup.
		onBuyFinished.Invoke();
	}
}
