/*
 * Keeps one lazily created instance holding the current user's id, which stays -1 until the UserID
 * setter assigns it.
 */
using UnityEngine;

public class UserManager
{
	static private UserManager mInstance = null;

	private int userID = -1;

	static UserManager(){}
	public UserManager(){}

	static public UserManager sharedInstance
	{ 
		get 
		{ 
			if (mInstance == null) 
			{
				CreateInstance();
			}
			
			return mInstance; 
		} 
	}

	/// <summary>
	/// Both this method and sharedInstance create the instance only once, and later calls return
	/// the same object.
	/// </summary>
	public static UserManager CreateInstance()
	{ 
		if (mInstance == null) 
		{
			mInstance = new UserManager();
			mInstance.InitializeInstance();
		}
		return mInstance; 
	}

	public void InitializeInstance()
	{
	}

	public int UserID{
		set { this.userID = value;}
		get { return this.userID;}
	}
}
