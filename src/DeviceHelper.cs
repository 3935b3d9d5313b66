/*
 * Finds out once whether the app runs on an Amazon Android device, by reading
 * android.os.Build.MANUFACTURER through JNI. IsKindle triggers this check lazily, and
 * PlatformString reports "Kindle" in place of the platform name.
 */
using UnityEngine;

public class DeviceHelper : ScriptableObject
{
	public static bool _init = false;
	public static RuntimePlatform _platform;
	public static bool _isKindle = false;
	public DeviceHelper()
	{
	}


	public static void init(){
		if (_init) {
			return;
		}
		_init = true;
		_platform = Application.platform;
		if (_platform == RuntimePlatform.Android) {
			AndroidJavaClass build = new AndroidJavaClass( "android.os.Build" );
			string manufacturer  = build.GetStatic<string>( "MANUFACTURER");
			// The comparison is exact and case-sensitive; other manufacturers and non-Android
			// platforms leave _isKindle false.
			_isKindle = manufacturer == "Amazon";
		}
	}

	public static bool IsKindle{
		get{
			init ();
			return _isKindle;
		}
	}

	public static string PlatformString{
		get{
			if(IsKindle)
			{
				return "Kindle";
			}
			return Application.platform.ToString();
		}
	}
}
