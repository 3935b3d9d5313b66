/*
 * A sellable row for one held capital item. It shows the item's stored value, refreshes that value
 * once a second, and sells the item on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapitalRow : MonoBehaviour {

	public delegate void OnSold();
	public event OnSold onSold;

	public Text price;
	public Image capitalImage;

	private int id;
	private float sec = 1f;

	void Start () {

	}

	public void Setup(int param) {
		id = param;
		capitalImage.sprite = Resources.Load<Sprite> ("Money_IF_increase_" + id.ToString().PadLeft(2,'0') + "b");
		// The id is 1-based, so slot id-1 is read.
		price.text = string.Format ("{0:#,0}円",UserData.instance.data.capitalItemValue [id-1]);
	}

	public void OnClick() {
		// The sale credits the stored value and adds the value minus the master price to
		// rankingCookie. The slot is then marked 1, meaning sold.
		UserData.instance.data.currentCookieCount += UserData.instance.data.capitalItemValue [id-1];			//売却でコインの増加
		UserData.instance.data.rankingCookie += UserData.instance.data.capitalItemValue [id-1] - CapitalItemData.MasterByID(id).price;
		Debug.Log("profit:"+(UserData.instance.data.capitalItemValue [id-1] - CapitalItemData.MasterByID(id).price));//売却利益
		UserData.instance.data.capitalItemValue [id-1] = 1;
		FacilityController.instance.buildFacilities ();

		SoundEffect.Play ("se_buy");
		// A subscriber is required, because Invoke throws with none. The list uses this call to
		// rebuild itself.
		onSold.Invoke ();

		Destroy(gameObject);
	}
	
	void Update () {
		sec = sec + Time.deltaTime;
		if (sec > 1) {
			sec = 0;
			// id stays 0 until Setup runs, so refreshes are skipped before then.
			if(id > 0){price.text = string.Format ("{0:#,0}円",UserData.instance.data.capitalItemValue [id-1]);}
		}
	}
}
