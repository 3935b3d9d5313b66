/*
 * Creates the 12 capital tiles once, in 3 rows of 4. It refreshes them every time the object is
 * enabled and after each purchase.
 */
using UnityEngine;

public class CapitalItemController : MonoBehaviour {

	public static CapitalItemController instance;

	UserData userData;
	bool building = false;

	void Awake(){
		instance = this;
		userData = UserData.instance;
	}
		
	void Start () {

	}

	private void OnEnable () {	//画面が開かれるたびに呼ばれる
		Setup();
	}	

	public void Setup(){
		float x = -288;
		float y = -100;

		// The building flag keeps tiles from being created again. Later calls only refresh the
		// existing tiles.
		if(!building){
			building = true;
			var id = 0;

			for (int i = 0; i < 3; i++) {
				x = -288;
				for (int j = 0; j < 4; j++) {
					GameObject obj = UGUITools.LoadAndAddChild (this.gameObject, "CapitalItem");
					obj.name = "capitalItem_" + (id + 1);
					obj.transform.localPosition = new Vector3 (x, y, 0);
					// Columns sit at x -288, -96, 96 and 288. Rows sit at y -100, -292 and -484.
					x = x + 192;
					id++;
				}
				y = y - 192f;
			}
		}
		for (int i = 0; i < 12; i++) {
			// Tiles are found by global name, so no other object in the scene may share these
			// names.
			CapitalItem item = GameObject.Find ("capitalItem_" + (i + 1)).GetComponent<CapitalItem>();
			item.itemLevel = i;
			// Master ids start at 1, so tile i uses id i+1.
			item.Setup (CapitalItemData.MasterByID(i + 1));//１は０のこと
		}
	}

	void Update () {

	}
}
