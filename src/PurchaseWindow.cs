/*
 * Shop dialog for the five crystal packs. On Start it copies the localized price strings that
 * PurchaseController collected during store initialization onto the button labels. Every frame it
 * shows the player's crystal balance, and a button click maps an index from 0 to 4 to a product id
 * and starts the store purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseWindow : MonoBehaviour {

  public Text ButtonText1;
  public Text ButtonText2;
  public Text ButtonText3;
  public Text ButtonText4;
  public Text ButtonText5;

  public Text crystalNumText;

  /// <summary>
  /// Prices are read only once, here, so a window opened before the store reported its products
  /// shows whatever the controller's fields hold at that moment and is never refreshed.
  /// </summary>
  void Start () {  
    ButtonText1.text = PurchaseController.instance.crystal1PriceText;
    ButtonText2.text = PurchaseController.instance.crystal2PriceText;
    ButtonText3.text = PurchaseController.instance.crystal3PriceText;
    ButtonText4.text = PurchaseController.instance.crystal4PriceText;
    ButtonText5.text = PurchaseController.instance.crystal5PriceText;

  }

  void Update() {
    crystalNumText.text = UserData.instance.data.currentCrystal.ToString();
  }

  /// <summary>
  /// v is the button's zero-based index; any value outside 0–4 only logs the click.
  /// </summary>
  public void OnClickPurchase(int v){
    Debug.Log("Purchase"+ v +"Button On Click");
    switch(v) {
      case 0:
      PurchaseController.instance.PurchaseProcess (PurchaseController.CRYSTAL_1);
      break;
      case 1:
      PurchaseController.instance.PurchaseProcess (PurchaseController.CRYSTAL_2);
      break;
      case 2:
      PurchaseController.instance.PurchaseProcess (PurchaseController.CRYSTAL_3);
      break;
      case 3:
      PurchaseController.instance.PurchaseProcess (PurchaseController.CRYSTAL_4);
      break;
      case 4:
      PurchaseController.instance.PurchaseProcess (PurchaseController.CRYSTAL_5);
      break;
      default:
      break;
    }
  }

  public void OnClickClose() {
    Destroy(gameObject);
  }
}
