/*
 * Scene helpers: one destroys every object with a given tag, and a coroutine activates an object
 * after half a second, which only takes effect when run through StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class GameObjectHelper : ScriptableObject
{

	public GameObjectHelper()
	{
	}

	public static void  DestroyByTag( string tagName ){
		GameObject[] objs = GameObject.FindGameObjectsWithTag ( tagName );
		foreach (GameObject obj in objs) {
			GameObject.Destroy (obj);
		}
	}

	public static IEnumerator DeleyObjectShow( GameObject obj ){
		yield return new WaitForSeconds(0.5f);
		obj.SetActive (true);
		yield return null;
	}
}
