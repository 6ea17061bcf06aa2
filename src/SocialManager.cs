using UnityEngine;

// Singleton.
public class SocialManager
{
	//======================================================================================
	//	public method
	//======================================================================================
	// Use singleton with this.
	// 
	// Usage example:
	//     SocialManager.sharedInstance.Share("text", "URL", "Texture2D URL");
	//
	public static SocialManager	sharedInstance { get { if(mInstance == null) { CreateInstance(); } return mInstance; } }
	
	//--------------------------------------------------------------------------------------
	// Instance create.
	public static SocialManager CreateInstance()
	{
		// The instance is built and initialised only once, so every later call returns the same
		// object.
		if (mInstance == null) {
			mInstance = new SocialManager ();

			// Initialize instance when creating.
			mInstance.InitializeInstance ();
		}
		return mInstance;
	}
	
	//--------------------------------------------------------------------------------------
	// Initialize instance.
	public void	InitializeInstance()
	{
	}
	
	//======================================================================================
	//	method
	//======================================================================================
	// Share to social network.
	public void		Share(string text, string url, string textureUrl)
	{
		// Sharing is handed straight to SocialConnector; this class adds nothing else.
		SocialConnector.Share(text, url, textureUrl);
	}
	
	//======================================================================================
	//	member variable
	//======================================================================================
private static SocialManager	mInstance = null;					// Singleton.
}
