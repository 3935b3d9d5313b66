/*
 * Floating text popup. It shifts by a random -10 to 10 on x, rises 60 units while fading over one
 * second, and is then destroyed. Action and SetTextColor set its Text.
 */
using UnityEngine;

public class ClickText : MonoBehaviour {

	void Start () {
		float y = this.transform.localPosition.y;									//最初の位置
		this.transform.localPosition = new Vector3(
			this.transform.localPosition.x + Random.Range(-10,11),y,0);				//左右にぷるん☆
		iTween.MoveTo(this.gameObject, iTween.Hash("y", y + 60,
			"islocal", true,"time", 1.0f, "easetype", iTween.EaseType.linear));
		this.GetComponent<FadeCanvasGroup> ().Fade (1f, 0, 1);
		Destroy (this.gameObject, 1.0f);											//１秒後に削除
}

	public void Action(string s){
		GetComponent<UnityEngine.UI.Text>().text = s;
	}

	public void SetTextColor(Color c){
		GetComponent<UnityEngine.UI.Text>().color = c;
	}

	void Update () {
		
	}
}
