/*
 * Name-entry tutorial step. The first button swaps to the input window. The second saves a
 * non-empty name, sets progress to 100, and removes the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial5 : MonoBehaviour {
	private int clickCount;

	public GameObject win0;
	public GameObject win3;

	public InputField userName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void okOnClick0(){
		win0.SetActive(false);
		win3.SetActive(true);
	}

	public void okOnClick3(){
		// Only the exact empty string is rejected. The dialog shows text entry 49 with each colon
		// turned into a line break.
		if(userName.text == string.Empty){
			DialogManager.Instance.SetLabel("Ok","Cancel","Close");
			DialogManager.Instance.ShowSubmitDialog(string.Empty , TextData.MasterByID(49).text.Replace(":" , "\r\n") , (bool result) => { return;});
		}else{
			Debug.Log(userName.text);
			
			UserData.instance.data.userName = userName.text ;
			UserData.instance.data.tutoProgress = 100;
			Destroy(gameObject);
		}
	}
}
