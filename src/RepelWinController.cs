/*
 * Dialog for buying one more teaset with cookies. The price grows tenfold with each unit owned,
 * and purchases stop once teaset reaches maxTeaSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepelWinController : MonoBehaviour {

  public Text priceText;
  public Text amountText;
  public Text maxAmountText;

  public Text crystalPriceText;
  public Text currenCrystalText;
  public GameObject crystalArea;


  private decimal   price  ;

  // Use this for initialization
  void Start () {
  }

  public void Setup() {
    int unit = (UserData.instance.data.teaset + 1);
    maxAmountText.text = UserData.instance.data.maxTeaSet.ToString();
    amountText.text = UserData.instance.data.teaset.ToString();


    // price = 10 × 10^(teaset+1): 0 owned gives 100, 1 owned gives 1,000, and 2 owned gives
    // 10,000.
    price  =  new decimal( 10UL * (ulong)Mathf.Pow(10, unit ) ) ;

    priceText.text =   string.Format("{0:#,0}",  price  ) +"円";


  }

  public void OnClickClose() {
      Destroy (gameObject);
  }

  public void OnClickBuy() {

    //足りない場合
    if (price > UserData.instance.data.currentCookieCount) {
      priceText.GetComponent <TextFlasher>().Flash( Color.red,0.2f,2);
      SoundEffect.Play ("se_error");
      return;
    }


    //これ以上買えない場合
    if (UserData.instance.data.maxTeaSet <= UserData.instance.data.teaset) {

		maxAmountText.GetComponent <TextFlasher>().Flash( Color.red,0.2f,2);
		SoundEffect.Play ("se_error");
	  if (UserData.instance.data.maxTeaSet == 0 ) {
                  DialogManager.Instance.SetLabel("Ok","Cancel","Close");
                  DialogManager.Instance.ShowSubmitDialog(
                    string.Empty,
                    TextData.MasterByID (64).text.Replace(":" , "\r\n" ),
                    (bool result) =>
                    {

                    }
                  );	
	  }
      return;
    }

    //買ったらすべきこと
    SoundEffect.Play ("se_buy");

    UserData.instance.data.currentCookieCount -= price;
    UserData.instance.data.teaset ++;

			UserData.Save ();
      Main.instance.CheckComplete ();

    RepelItemController.instance.Setup ();
    // Recomputes the price for the next unit after the purchase.
    Setup ();



    }

  void Update () {
  }

} 
