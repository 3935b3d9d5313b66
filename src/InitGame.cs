/*
 * Startup scene logic: sets 60 fps and windowed mode, then loads saved user data. If tutoProgress
 * is 0, it asks ParseController to restore user data and waits for that to finish. Finally it
 * saves and loads the Main scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using Area730.Notifications;
using Kakera;

public class InitGame : MonoBehaviour {
    private UserData userData;
	// Use this for initialization
	void Start () {
        StartCoroutine(initGame());

    }

    IEnumerator initGame()
    {
        Application.targetFrameRate = 60;
        Screen.fullScreen = false;
        UserData.Load();
        userData = UserData.instance;
        Debug.Log("InitGame 111111");
        Debug.Log(userData.data.tutoProgress);
        if(userData == null || userData.data.tutoProgress == 0){

            // The loop that follows checks restoreMode once per frame, so Main is not loaded until
            // the restore ends.
            ParseController.instance.LoadUserData();
            while (ParseController.instance.restoreMode) yield return null;
            Debug.Log("InitGame 222222222222");

        }
        Debug.Log("3 -- tutoProgerss:" + userData.data.tutoProgress);
        UserData.Save();
        SceneManager.LoadScene("Main");
        yield return null;
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
