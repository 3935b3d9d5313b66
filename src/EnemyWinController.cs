/*
 * Detail window for one enemy. Setup looks up FriendData by id and fills the name, the stay time
 * followed by text 14, the description and the enemy's first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyWinController : MonoBehaviour {

	public Text titleText;
	public Text timeText;
	public Text descText;
	public Image enemyImage;

	void Start () {
	}

	public void Setup(int id) {
		FriendData data = FriendData.MasterByID(id);
		titleText.text = data.friendName;
		timeText.text = data.stayTime.ToString() + TextData.MasterByID(14).text;
		descText.text = data.friendText;
		enemyImage.sprite = Resources.Load<Sprite>("Money_IF_jama_0" + id + "_01");
	}

	void Update () {
	
	}

	public void OnClickClose() {
		Destroy(gameObject);
	}
}
