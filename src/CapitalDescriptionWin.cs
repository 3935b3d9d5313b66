/*
 * Explainer window: OK stores capitalTutoFlg, saves it and destroys the window.
 */
using UnityEngine;

public class CapitalDescriptionWin : MonoBehaviour {

	int clickCount = 0;
	void Start () {

	}

	void Update () {

	}

	public void okOnClick()//OKが押された時に呼ばれる
	{

		UserData.instance.data.capitalTutoFlg = true;
		UserData.Save ();
		Destroy (gameObject);

	}
}
