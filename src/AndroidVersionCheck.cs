/*
 * Reads the running Android app's version name through JNI, going from Unity's current activity to
 * its PackageManager and fetching the PackageInfo for the app's own package name.
 */
using UnityEngine; 
 
 public class AndroidVersionCheck { 
     //PackageManager使用版数取得 
     /// <summary> 
     /// PackageManagerでアプリのバージョン取得 
     /// </summary> 
     /// <returns>アプリのバージョン</returns> 
     public string GetAppVersionName_Android() { 
         AndroidJavaObject _info = GetPackageInfo(); 
         return _info.Get<string>("versionName"); 
     } 
     /// <summary> 
     /// PackageInfoクラス取得 
     /// </summary> 
     private AndroidJavaObject GetPackageInfo() { 
          
         AndroidJavaClass _playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
         AndroidJavaObject _activity = _playerClass.GetStatic<AndroidJavaObject>("currentActivity"); 
         AndroidJavaObject _context = _activity.Call<AndroidJavaObject>("getApplicationContext"); 
         AndroidJavaObject _packageManager = _context.Call<AndroidJavaObject>("getPackageManager"); 
         // The flags argument is read from PackageManager's GET_ACTIVITIES constant;
         // GetAppVersionName_Android then reads the versionName field of the returned object.
         return _packageManager.Call<AndroidJavaObject>("getPackageInfo",_context.Call<string>("getPackageName"),_packageManager.GetStatic<int>("GET_ACTIVITIES")); 
     } 
 } 
