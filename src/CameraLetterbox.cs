/*
 * Fits the camera viewport to the aspect in aspect, with bars top and bottom on narrower screens
 * or at the sides on wider ones, shifted by offset; it repeats every frame unless RunAtOnce is
 * set.
 */
using UnityEngine;

public class CameraLetterbox : MonoBehaviour {
	
	public Vector2 aspect;
	
	public Rect offset; 
	
	public bool RunAtOnce;
	
	void Start () {
		
		SetCamera ();
		if (RunAtOnce) {Destroy(this);}
		
	}
	
	void Update () {
		SetCamera ();
	}
	
	void SetCamera (){
		
		float targetAspect = aspect.x / aspect.y;
		float currentAspect = (float) Screen.width / (float) Screen.height;

		// For example, 16:9 on a 4:3 screen gives 1.333 / 1.778 = 0.75, so height 0.75 at y 0.125.
		float aspectRatio = currentAspect / targetAspect;

		if (aspectRatio < 1.0f)
		{
		   Rect rect = GetComponent<Camera>().rect;

		   rect.width = 1.0f - offset.width;
		   rect.height = aspectRatio - offset.height;
		   rect.x = 0 + offset.x;
		   rect.y = (1.0f - aspectRatio) / 2.0f + offset.y;

		   GetComponent<Camera>().rect = rect;
		}
		else
		{ 
		   float scalewidth = 1.0f / aspectRatio;
	
		   Rect rect = GetComponent<Camera>().rect;
	
		   rect.width = scalewidth - offset.width;
		   rect.height = 1.0f - offset.height;
		   rect.x = (1.0f - scalewidth) / 2.0f + offset.x;
		   rect.y = 0 + offset.y;
	
		   GetComponent<Camera>().rect = rect;
		}
		
	}
}
