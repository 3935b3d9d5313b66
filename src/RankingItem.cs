using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the ranking list. RankingWinController fills these three texts after the row is
/// created.
/// </summary>
public class RankingItem : MonoBehaviour {

	public Text rank;
	public Text userName;
	public Text CookieCount;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
