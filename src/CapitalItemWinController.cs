/*
 * Detail window for one capital item. Setup fills in the texts, and Update refreshes the price
 * once a second. The price shown is the buy price while the item is not held, and the stored value
 * once it is held. OnClickBuyAndSell either buys or sells, saves, recalculates the game, notifies
 * the listener and destroys the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapitalItemWinController : MonoBehaviour {

	public delegate void OnBuyFinished();
	public event OnBuyFinished onBuyFinished;//投資詳細画面から購入押したときに行われる処理

	public Image itemImage;
	public Text titleText;
	public Text priceText;
	public Text buttonText;
	public Text description;
	public decimal price;
	public int itemLevel;
	public CapitalItemData capitalItemData;

	/// <summary>
	/// Starting at 1 makes the first Update refresh the price immediately.
	/// </summary>
	float sec = 1f;

	void Start () {

	}

	public void Setup(int level,CapitalItemData data){

		Debug.Log (level);
		itemLevel = level;
		capitalItemData = data;
			price = capitalItemData.price;
		titleText.text = capitalItemData.name;
		priceText.text = price.ToString();
		description.text = capitalItemData.text;
		// Values below 2 (never bought or sold) count as not held and get the buy label, entry 30.
		// Held items get entry 53.
		if (UserData.instance.data.capitalItemValue [itemLevel] < 2) {
			buttonText.text = TextData.MasterByID (30).text;
		} else {
			buttonText.text = TextData.MasterByID (53).text;
		}	

		itemImage.sprite = Resources.Load<Sprite>("Money_IF_increase_" + capitalItemData.id.ToString().PadLeft(2,'0') + "b");
	}
		

	void Update () {
		sec = sec + Time.deltaTime;
		if (sec > 1) {
			sec = 0;
			if (UserData.instance.data.capitalItemValue [itemLevel] < 2) {
				priceText.text = string.Format ("{0:#,0}円", price);
			} else {
				priceText.text = string.Format ("{0:#,0}円", UserData.instance.data.capitalItemValue [itemLevel]);
			}

		}
	}

	public void OnClickBuyAndSell(){
		if (UserData.instance.data.capitalItemValue [itemLevel] < 2) {
			// With too little money, the price flashes red, an error sound plays, and the method
			// returns before anything is saved.
			if (price > UserData.instance.data.currentCookieCount) {
				priceText.GetComponent<TextFlasher>().Flash(Color.red,.2f,2);
				SoundEffect.Play ("se_error");
				return;
			} else {//足りる時
				SoundEffect.Play ("se_buy");
				UserData.instance.data.currentCookieCount -= price;
				// Buying stores the current price as the slot's held value.
				UserData.instance.data.capitalItemValue [itemLevel] = capitalItemData.price;//購入済み
			}
		} else {						//売る時
			SoundEffect.Play ("se_buy");
			// On sale, the stored value is credited and the profit is added to rankingCookie.
			// Example: stored 1500 and price 1000 give +1500 money and +500 ranking. The slot then
			// becomes 1.
			UserData.instance.data.currentCookieCount += UserData.instance.data.capitalItemValue [itemLevel];
			UserData.instance.data.rankingCookie += UserData.instance.data.capitalItemValue [itemLevel] - capitalItemData.price;//利益を加算
			UserData.instance.data.capitalItemValue [itemLevel] = 1;//売却済み
		}
		UserData.instance.data.capitalHistory = true;
		UserData.Save ();

		Main.instance.Calc ();
		FacilityController.instance.buildFacilities ();

		Main.instance.CheckComplete ();

		// Invoke throws if no handler is attached, so callers must subscribe to onBuyFinished
		// before a purchase.
		onBuyFinished.Invoke ();
		Destroy (gameObject);

	}
		
	public void OnClickClose(){
		Destroy(gameObject);
	}
}
