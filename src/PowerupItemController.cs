/*
 * Builds and refreshes the 11 by 4 grid of PowerupItem tiles each time the object is enabled. The
 * first Setup loads 44 tiles named "powerupItem_<facility>_<column>", 192 units apart, starting at
 * (-288, -100). Every Setup then moves columns 2 and 3 from state 0 to 1 once the facility level
 * reaches unlock1 or unlock2, and hands each tile its facility, column and PowerupItemData.
 */
using UnityEngine;

public class PowerupItemController : MonoBehaviour {

    public static PowerupItemController     instance;

    private UserData                        userData;

    private bool                            buildFlg;

    // Use this for initialization
    private void Awake () {
        instance = this;
        userData = UserData.instance;
    }

    void Start () {
    }

    private void OnEnable(){
        Setup();
    }

    public void Setup(){
        float itemX                 = - 288f;
        float itemY                 = -100f;

        Debug.Log("############## powerupItemController Setup  ##################");

        // Repeated OnEnable calls reuse the first set of tiles instead of adding more.
        if(!buildFlg){
            buildFlg = true;
            for(int i = 0; i < 11; i ++){
                itemX = - 288f;
                for(int j = 0 ; j < 4; j ++){
                    GameObject obj = UGUITools.LoadAndAddChild(this.gameObject, "PowerupItem");
                    obj.name = "powerupItem_" + (i + 1) + "_" + j;

                    obj.transform.localPosition = new Vector3(itemX, itemY, 0f);
                    itemX += 192f;
                }
                itemY -= 192f;
            }
        }

        // for unlock
        for(int i = 0; i < 11; i ++){
            if(userData.data.facilitiesLevel[i] >= FacilityData.MasterByID(i + 1).unlock1 && userData.data.powerupItemLevel[i][2] == 0){
                userData.data.powerupItemLevel[i][2] = 1;
            }
            if(userData.data.facilitiesLevel[i] >= FacilityData.MasterByID(i + 1).unlock2 && userData.data.powerupItemLevel[i][3] == 0){
                userData.data.powerupItemLevel[i][3] = 1;
            }

            for(int j = 0; j < 4; j ++){
                // Tiles are looked up by the names set above, so both must use the same scheme;
                // GameObject.Find returns only active objects.
                GameObject obj = GameObject.Find("powerupItem_" + (i + 1) + "_" + (j));
                PowerupItem item = obj.GetComponent<PowerupItem>();
                item.facilityId = i + 1;
                item.itemLevel = j;
                item.Setup(PowerupItemData.MasterByFacilityAndLevel(item.facilityId, item.itemLevel));
            }
        }
    }

    // Update is called once per frame
    void Update () {

    }
}
