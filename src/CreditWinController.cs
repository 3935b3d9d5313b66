using UnityEngine;
using UnityEngine.UI;

public class CreditWinController : MonoBehaviour {

	public Text creditText;

	/// <summary>
	/// Text 67 holds the credits; ':' marks a line break.
	/// </summary>
	public void Setup() {
		creditText.text = TextData.MasterByID(67).text.Replace(":", "\r\n");
	}

	public void OnClickClose() {
		Destroy(gameObject);
	}
}
