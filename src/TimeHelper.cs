/*
 * Converts times to whole seconds from DateTime's zero point, using local time in the overload
 * without arguments. It also shortens a duration in seconds to a single truncated unit.
 */
using UnityEngine;
using System;

public class TimeHelper : ScriptableObject
{

	public TimeHelper()
	{
	}

	public static long TickSec(){
		return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
	}

	public static long TickSec(DateTime time){
		return time.Ticks / TimeSpan.TicksPerSecond;
	}

	/// <summary>
	/// Integer division truncates, so 59 gives "&lt;1m", 3599 gives "59m", 7200 gives "2h" and
	/// 90000 gives "1d".
	/// </summary>
	public static string ShortTime( long time ){
		if (time < 60) {
			return "<1m";
		} else if (time < 3600) {
			int min = Mathf.FloorToInt (time / 60);
			return min + "m";
		}else if (time < 86400) {
			int hour = Mathf.FloorToInt (time / 3600);
			return hour + "h";
		}else{
			int day =Mathf.FloorToInt(time / 86400);
			return day + "d";
		}
	}
	   
}
