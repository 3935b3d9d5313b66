/*
 * A Button that reports every screen point as invalid to canvas raycast filtering.
 */
using UnityEngine;

public class RaycastInvalid : UnityEngine.UI.Button, ICanvasRaycastFilter {
	 
    public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera){
        return false;
    }
}
