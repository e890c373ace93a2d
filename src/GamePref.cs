/*
 * Exposes fixed store and ad identifier strings through read-only static properties; each getter
 * returns its private static field, and nothing in this class changes those fields after
 * initialization.
 */
using UnityEngine;

public class GamePref {
	private static string _appleID = "YOUR_APPLE_APP_ID";
	private static string _appleAdsID = "YOUR_APPLE_ADS_ID";
	private static string _googleID = "market://details?id=com.example.agelinker";
	private static string _googleAdsID = "YOUR_GOOGLE_ADS_ID";
	private static string _googleAppURL = "market://details?id=com.example.agelinker";

	public static string AppleID{
		get{ return _appleID; }
	}

	public static string AppleAdsID{
		get{ return _appleAdsID; }
	}

	public static string GoogleID{
		get{ return _googleID; }
	}

	public static string GoogleAdsID{
		get{ return _googleAdsID; }
	}

	public static string GoogleAppURL {
		get { return _googleAppURL; }
	}
}
