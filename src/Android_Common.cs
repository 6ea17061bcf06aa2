using System;

/// <summary>
/// Both methods have empty bodies, so calling them does nothing.
/// </summary>
public static class Android_Common
{
	//intPtr Free
    public static void FreeIntPtr(IntPtr intPtr) {}

    //intPtr Release
    public static void ReleaseIntPtr(IntPtr intPtr) {}
}
