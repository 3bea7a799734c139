/*
 * Static helpers that format times as mm:ss.hh, load plane textures from Resources, store bools in
 * PlayerPrefs as 1 or 0, and add thousands separators to numbers.
 */
using UnityEngine;

public class ScriptUtility : MonoBehaviour {
	
	private static string format = "F0";
	public static string FormatTime(float time) {
		
		string hundredths = ((int)Mathf.Round(time * 100)).ToString(format);
		if(hundredths.Length <= 1)
			hundredths = "0" + hundredths;
		
		// Everything before the last two digits counts as whole seconds. For example, 75.456
		// rounds to "7546", giving "01:15.46". For 0.05, seconds is empty, so sec stays 0 and the
		// result is "00:00.05".
		string seconds = hundredths.Substring(0, hundredths.Length - 2);
		int sec = 0;
		if(int.TryParse(seconds, out sec)) {
			sec = int.Parse(seconds);
		}
		int minute = sec / 60;
		sec %= 60;
		
		string secTxt = string.Empty + sec;
		if(sec < 10)
			secTxt = "0" + sec;
		string minTxt = string.Empty + minute;
		if(minute < 10)
			minTxt = "0" + minute;
		
		string milis = hundredths.Substring(hundredths.Length - 2);
		string result = minTxt + ":" + secTxt + "." + milis;
		
		return result;
	}

	public static Texture LoadPlaneTextureByName(string name) {
		return Resources.Load<Texture>("PlaneTextures/" + name);
	}

	public static void SetBool(string name, bool booleanValue) {
		PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
	}
	public static bool GetBool(string name) {
		// A missing key reads as 0, which returns false.
		return PlayerPrefs.GetInt(name) == 1;
	}
	public static bool GetBool(string name, bool defaultValue) {
		if(PlayerPrefs.HasKey(name)) {
			return GetBool(name);
		}
		return defaultValue;
	}

	public static string FormatNumber(int number) {
		// For example, 1234567 becomes "1,234,567" and 0 stays "0".
		return string.Format("{0:#,###0}",number);
	}
}
