/*
 * Detail and purchase dialog for one upgrade slot. Setup reads the PowerupItemData row with id 5 +
 * itemLevel for the name, cash price, crystal price and description, then adjusts the labels for
 * state 1 (buyable) or state 2 (owned). In state 1, OnClickBuy charges cookies or crystals, marks
 * the slot owned, unlocks the next slot, raises maxTeaSet by 2, saves, and refreshes
 * RepelItemController.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepelItemWinController : MonoBehaviour {

	private int itemLevel;

	public Text titleText;
	public Text priceText;
	public Text buttonText;
	public Text description;

	public Image itemImg;

	public Text crystalPriceText;
	public Text currenCrystalText;

	public GameObject crystalArea;

	public delegate void OnBuyFinished();
	public event OnBuyFinished onBuyFinished;

	// Use this for initialization
	void Start () {
	}

	public void Setup ( int paramLevel) {

		itemLevel = paramLevel;
		Debug.Log ( UserData.instance.data.teaItemLevel[itemLevel] );

		// The name stays masked unless the slot is owned.
		titleText.text = "? ? ? ? ?" ;

		priceText.text =   string.Format("{0:#,0}",  PowerupItemData.MasterByID (5 + itemLevel).price) +"円";
		crystalPriceText.text =   PowerupItemData.MasterByID (5 + itemLevel).crystal.ToString();
		currenCrystalText.text =   TextData.MasterByID (27).text  +  UserData.instance.data.currentCrystal;

		description.text =  PowerupItemData.MasterByID (5 + itemLevel).text;
		string spriteName = string.Empty;
		string falseName = string.Empty;

		if (UserData.instance.data.teaItemLevel [itemLevel] == 1) {
			falseName = "B";
			buttonText.text = TextData.MasterByID (30).text;
		}


		if (UserData.instance.data.teaItemLevel [itemLevel] == 2) {
			titleText.text = PowerupItemData.MasterByID (5 + itemLevel).name;
			buttonText.text = TextData.MasterByID (31).text;
			// Owned slots hide the crystal price area.
			crystalArea.SetActive (false);
		}


		if (itemLevel == 0) {

			spriteName = "Money_IF_bone_02"; 

		} else  if (itemLevel == 1) {

			spriteName = "Money_IF_bone_04"; 

		} else  if (itemLevel == 2) {

			spriteName = "Money_IF_bone_06"; 

		} else {

			spriteName = "Money_IF_bone_08"; 

		}

		itemImg.sprite = Resources.Load<Sprite>("Facility/" + spriteName + falseName);
	}

	public void OnClickClose() {
			Destroy (gameObject);
	}

	/// <summary>
	/// buttonId 0 pays with cookies and any other value pays with crystals, and each path checks
	/// only its own balance. For example, with a price of 1,000 and 800 cookies, button 0 flashes
	/// red and returns, while button 1 can still succeed.
	/// </summary>
	public void OnClickBuy(int buttonId) {

		//現金で購入
		if (UserData.instance.data.teaItemLevel [itemLevel] == 1) {
			
			if (buttonId == 0 && PowerupItemData.MasterByID (5 + itemLevel).price > UserData.instance.data.currentCookieCount) {	
				priceText.GetComponent <TextFlasher>().Flash( Color.red,0.2f,2);
				SoundEffect.Play ("se_error");
				return;
			}

			if (buttonId == 1 && PowerupItemData.MasterByID (5 + itemLevel).crystal > UserData.instance.data.currentCrystal) {
				currenCrystalText.GetComponent <TextFlasher>().Flash( Color.red,0.2f,2);
				SoundEffect.Play ("se_error");
				return;
			}
			SoundEffect.Play ("se_buy");

			if (buttonId == 0) {
				UserData.instance.data.currentCookieCount -= PowerupItemData.MasterByID (5 + itemLevel).price;

			} else {
				UserData.instance.data.currentCrystal -= PowerupItemData.MasterByID (5 + itemLevel).crystal;
			}

			//買ったらすべきこと

			//レベル
			UserData.instance.data.teaItemLevel [itemLevel] = 2;
			// Slot 3 is the last slot, so nothing is unlocked after it.
			if (itemLevel < 3) {
				UserData.instance.data.teaItemLevel [itemLevel+1] = 1;
			}


			//取り戻し回数を増やす。
			UserData.instance.data.maxTeaSet += 2;

			UserData.Save ();

			// The panel is redrawn before this window closes so it shows the new state.
			RepelItemController.instance.Setup ();
			Destroy (gameObject);
		//スキップ
		} else if (UserData.instance.data.teaItemLevel [itemLevel] == 2) {
			Destroy (gameObject);
		}
	}

	void Update () {
	}
}
