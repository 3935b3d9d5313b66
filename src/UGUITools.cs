using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a prefab from Resources under a UI parent: local position zero, scale one.
/// </summary>
public class UGUITools {

	public static GameObject LoadAndAddChild(GameObject parent, string prefabName) {
		GameObject obj = Object.Instantiate(Resources.Load<GameObject>(prefabName));
		obj.transform.SetParent(parent.transform, false);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

	/// <summary>
	/// Same as LoadAndAddChild, and the child always carries an Image for the caller's sprite.
	/// </summary>
	public static GameObject LoadImageAndAddChild(GameObject parent, string prefabName) {
		GameObject obj = LoadAndAddChild(parent, prefabName);
		if (obj.GetComponent<Image>() == null) {
			obj.AddComponent<Image>();
		}
		return obj;
	}
}
