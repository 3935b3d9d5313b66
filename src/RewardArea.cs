using UnityEngine;

public class RewardArea : MonoBehaviour {

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start () {
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update () {
    }

    /// <summary>
    /// Opens the crystal shop centred on the UI root.
    /// </summary>
    public void OnClickPurchase() {
			GameObject purchaseWindow = UGUITools.LoadAndAddChild (Main.instance.uiroot, "PurchaseWindow");
			purchaseWindow.transform.localPosition = Vector3.zero;

    }

    		public void OnClickReward() {
				// Opens the reward offerwall through AdsController.
				AdsController.instance.ShowOfferwall ();
		}

}
