using UnityEngine;

/// <summary>
/// Start-up settings: the game server's address, from the setting GAME_SERVER_URL (a loopback address
/// when unset).
/// </summary>
public class InitManager
{
	public const string DefaultServerURL = "http://localhost:18080";
	private static InitManager mInstance;

	public static InitManager sharedInstance
	{
		get
		{
			if (mInstance == null) {
				mInstance = new InitManager();
			}
			return mInstance;
		}
	}

	public string getServerURL()
	{
		string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(url)) {
			url = DefaultServerURL;
		}
		return url.TrimEnd('/');
	}
}
