/*
 * One tile of the power-up grid, identified by a 1-based facilityId and a column itemLevel. Setup
 * chooses the look: a question-mark back while the facility is at level 0; otherwise the
 * powerupItemLevel state decides. State 0 is greyed and locked, 1 shows a badge, 2 is plain, and 3
 * uses the sprite without the "b" suffix. ItemOnClick turns state 1 into 2 and saves it, opens
 * PowerupItemWindow and refreshes the tile when that window reports a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupItem : MonoBehaviour {

    public Image                    BGImage;
    public Image                    FGImage;
    public GameObject               lockObj;
    public GameObject               badgeObj;
    public int                      facilityId;
    public int                      itemLevel;
    public PowerupItemData          powerupItemData;

    private UserData                userData;

    // Use this for initialization
    private void Awake () {
        userData = UserData.instance;
    }

    void Start () {
    }

    public void Setup(PowerupItemData data){
        powerupItemData = data;
        // facilityId is 1-based, hence facilityId - 1 for both arrays.
        if(userData.data.facilitiesLevel[facilityId - 1] == 0){
            BGImage.sprite = Resources.Load<Sprite>("Menhera_IF_icon_back_hatena");
            FGImage.gameObject.SetActive(false);
            lockObj.SetActive(false);
            badgeObj.SetActive(false);
        }else{
            string bBlock = string.Empty;
            BGImage.sprite = Resources.Load<Sprite>("Menhera_IF_icon_back");

            FGImage.gameObject.SetActive(true);
            // The states are separate if tests, so a value outside 0 to 3 leaves FGImage, the tint
            // and both overlays as they were.
            if(userData.data.powerupItemLevel[facilityId - 1][itemLevel] == 0){
                // Example: facilityId 3 and itemLevel 0 give "Facility/Money_IF_Item_03_01b"; the
                // item number is itemLevel + 1, padded to two digits.
                bBlock = "Facility/Money_IF_Item_" + facilityId.ToString().PadLeft(2,'0') + "_" + (itemLevel + 1).ToString().PadLeft(2, '0') + "b";
                FGImage.sprite = Resources.Load<Sprite>(bBlock);

                BGImage.color = new Color(0.7F, 0.7F, 0.7F, 1);

                lockObj.SetActive(true);
                badgeObj.SetActive(false);
            }
            if(userData.data.powerupItemLevel[facilityId - 1][itemLevel] == 1){
                // action badge
                bBlock = "Facility/Money_IF_Item_" + facilityId.ToString().PadLeft(2,'0') + "_" + (itemLevel + 1).ToString().PadLeft(2, '0') + "b";
                BGImage.color = new Color(1, 1, 1, 1);
                FGImage.sprite = Resources.Load<Sprite>(bBlock);

                lockObj.SetActive(false);
                badgeObj.SetActive(true);
            }
            if(userData.data.powerupItemLevel[facilityId - 1][itemLevel] == 2){
                // action bblock
                bBlock = "Facility/Money_IF_Item_" + facilityId.ToString().PadLeft(2,'0') + "_" + (itemLevel + 1).ToString().PadLeft(2, '0') + "b";
                BGImage.color = new Color(1, 1, 1, 1);
                FGImage.sprite = Resources.Load<Sprite>(bBlock);

                lockObj.SetActive(false);
                badgeObj.SetActive(false);
            }
            if(userData.data.powerupItemLevel[facilityId - 1][itemLevel] == 3){
                // after buy
                bBlock = "Facility/Money_IF_Item_" + facilityId.ToString().PadLeft(2,'0') + "_" + (itemLevel + 1).ToString().PadLeft(2, '0');
                Debug.Log(bBlock);
                BGImage.color = new Color(1,1,1,1);
                FGImage.sprite = Resources.Load<Sprite>(bBlock);

                lockObj.SetActive(false);
                badgeObj.SetActive(false);
            }
        }
    }

    public void ItemOnClick(){
        // Tiles of a facility still at level 0 ignore clicks.
        if(userData.data.facilitiesLevel[facilityId - 1] == 0){
            return;
        }
        // Opening a badged tile uses up its badge: state 1 becomes 2 and is saved at once.
        if(userData.data.powerupItemLevel[facilityId - 1][itemLevel] == 1){
            userData.data.powerupItemLevel[facilityId - 1][itemLevel] = 2;
            UserData.Save();
            badgeObj.SetActive(false);
        }
        GameObject obj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "PowerupItemWindow");
        obj.transform.localPosition = Vector3.zero;

        PowerupItemWinController powerupItemWinController = obj.GetComponent<PowerupItemWinController>();
        // Each newly loaded window gets this handler, so a purchase there re-runs Setup on this
        // tile with the same data.
        powerupItemWinController.onBuyFinished += OnBuyFinished;
        powerupItemWinController.Setup(itemLevel, facilityId, powerupItemData);
    }

    private void OnBuyFinished(){
        Debug.Log("OnBuyFinished");
        Setup(powerupItemData);
    }

    // Update is called once per frame
    void Update () {
    }

}
