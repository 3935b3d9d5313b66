/*
 * Panel showing the teaset count and its maximum alongside the four RepelItem slots. Setup redraws
 * all of them; it runs on enable and is called by both purchase windows after a purchase.
 * OnClickRepelBuy opens RepelWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepelItemController : MonoBehaviour {

  public static RepelItemController instance;

  public GameObject[] repelStockObj;
  public Text repelQuantityText;
  public Text maxQuantityText;


  void Awake() {
    instance = this;
  }


  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
   

  void OnEnable() {
    Setup();
  }

  public void Setup() {

    repelQuantityText.text =  UserData.instance.data.teaset.ToString();
    // The text with id 15 contains a "##n##" placeholder, which is replaced with maxTeaSet.
    maxQuantityText.text =  TextData.MasterByID(15).text.Replace("##n##" , UserData.instance.data.maxTeaSet.ToString());

    // Only the first four entries are refreshed, so repelStockObj needs at least four.
    for (int i = 0 ; i < 4 ; i++) {
      RepelItem repelItem = repelStockObj[i].GetComponent<RepelItem>();
      repelItem.Setup();
    }

  }


  public void OnClickRepelBuy() {
 
		GameObject repelWindow = UGUITools.LoadAndAddChild (Main.instance.uiroot, "RepelWindow");
		RepelWinController RepelWinController = repelWindow.GetComponent<RepelWinController>();
 		RepelWinController.Setup ();


  }

 
}
