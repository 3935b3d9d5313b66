/*
 * Plays a celebration sequence: Setup hides the ad icons and starts Show, which fades in the
 * background, sets videoBoostOnTime 300 ahead of TimeHelper.TickSec(), switches to the boost
 * music, fades in the complete image and then reveals the halo, the label and the button. Once
 * makeFlg is set, every frame spawns a CompleteMoney object under moneyAnchor. OnClick ends the
 * boost, restores the main music, the fever background and the icons, and destroys the window.
 */
using UnityEngine;
using System.Collections;

public class CompleteWin : MonoBehaviour {
	
	public GameObject win;
	
	public GameObject button;
	
	public GameObject completeImage;
	
	public GameObject BGImage;
	
	public GameObject moneyAnchor;
	
	public GameObject Halo;
	
	public GameObject LabelImage;
	
	public GameObject BGFever;
	
	private bool makeFlg;
	
	// Use this for initialization
	void Start () {
	}
	
	public void Setup () {
		
		AdsController.instance.IconHide1();
		AdsController.instance.IconHide2();
	
		StartCoroutine(Show());
	}
	
	IEnumerator Show () {
		
		BGMManager.instance.Mute(true);
		SoundEffect.Play("se_open");
		BGImage.GetComponent<FadeUIImage>().Fade(0f, 1f, 3f);
		yield return new WaitForSeconds(3.2f);
		BGMManager.instance.Mute(false);
		// The 3.2 s wait lets the 3 s background fade finish before the boost starts.
		UserData.instance.data.videoBoostOnTime = TimeHelper.TickSec()+300;
		BGMManager.instance.playBGM("bgm_boost");
		SoundEffect.Play("se_open");
		completeImage.GetComponent<FadeUIImage>().Fade(0f, 1f, 1f);
		BGFever.GetComponent<FadeUIImage>().Fade(0f, 1f, 1f);
		yield return new WaitForSeconds(1f);
		BGFever.SetActive(true);
		Halo.SetActive(true);
		makeFlg = true;
		LabelImage.SetActive(true);
		iTween.ScaleTo(LabelImage, iTween.Hash("x", 1.0, "y", 1.0, "time", 1.0, "easetype", iTween.EaseType.easeOutBounce));
		yield return new WaitForSeconds(3f);
		button.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		MakeMoney ();
	}
	
	void MakeMoney () {
		
		if (!makeFlg) {return;}
		
		GameObject obj = (GameObject)Instantiate(Resources.Load("CompleteMoney"));
		obj.transform.SetParent(moneyAnchor.transform,false);
		obj.transform.localPosition = new  Vector3(0f,800f,0f);
		obj.transform.localScale = new  Vector3(1,1,1);
		
		obj.GetComponent<CompleteMoney>().Setup();
		
	}
	
	public void OnClick () {
		
		// One below the current tick puts the boost end time in the past.
		UserData.instance.data.videoBoostOnTime = TimeHelper.TickSec()-1;
		
		BGMManager.instance.playBGM("bgm_main");
		
		Main.instance.feverBG.SetActive(false);
		
		AdsController.instance.IconShow1();
		AdsController.instance.IconShow2();
		
		Destroy(gameObject);
		
	}
	
	
}
