/*
 * Reports the app's version string from Unity's Application.version through one shared instance,
 * made on first request.
 */
using UnityEngine;

/// <summary>The app's version, which analytics reports.</summary>
public class VersionCheck
{
	private static VersionCheck mInstance;

	public static VersionCheck sharedInstance
	{
		get
		{
			if (mInstance == null) {
				mInstance = new VersionCheck();
			}
			return mInstance;
		}
	}

	public string GetAppVersion()
	{
		// Application.version is the version number set in the project's player settings.
		return Application.version;
	}
}
