/*
 * Builds the facility list. Awake stores the component in the static instance that Facility uses
 * for scroll locking. buildFacilities removes the existing children tagged facility, then creates
 * rows for ids 1 to 11. It also shows the capital area if there is capital history.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacilityController : MonoBehaviour {

	public static FacilityController instance;


	public GameObject[] capitalItems;
	public ScrollRect facilityScroll;
	public GameObject Content;
	public GameObject capitalArea;

	void Awake () {
		instance = this;
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public void buildFacilities() {
		foreach (Transform child in Content.transform) {
			if (child.tag == "facility") {
				Destroy(child.gameObject);
			}
		}

		capitalArea.SetActive(UserData.instance.data.capitalHistory);

		for (int i = 0; i < 11; i++) {
			GameObject g = UGUITools.LoadAndAddChild(Content, "Facility");
			g.name = "Facility" + i;
			Facility s = g.GetComponent<Facility>();
			s.Setup(FacilityData.MasterByID(i + 1));
		}

		int n = 0;
		// capitalItems is indexed in step with capitalItemValue, and an item is shown only when
		// its value exceeds 1.
		foreach (decimal d in UserData.instance.data.capitalItemValue) {
			if (d > 1) {
				capitalItems[n].SetActive(true);
			}
			else {
				capitalItems[n].SetActive(false);
			}
			n++;
		}
	}

	public void OnClickBuyCapital() {
		GameObject win = UGUITools.LoadAndAddChild(Main.instance.uiroot, "CapitalItemList");
		win.transform.localPosition = new Vector3(0, 0, 0);
		CapitalListController script = win.GetComponent<CapitalListController>();
		script.Setup();
	}

}
