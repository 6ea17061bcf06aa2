/*
 * Maps Unity log types onto GUIConsole filter categories, and those categories onto display
 * colours.
 */
using UnityEngine;

internal static class LogTypeExtension{
	/// <summary>
	/// Error, Assert and Exception all collapse into the Error filter. Any unlisted LogType falls
	/// through to All.
	/// </summary>
	internal static GUIConsole.LogFilter GetFilter( this LogType self ){
		switch( self ){
		case LogType.Error   : return GUIConsole.LogFilter.Error;
		case LogType.Assert  : return GUIConsole.LogFilter.Error;
		case LogType.Exception : return GUIConsole.LogFilter.Error;
		case LogType.Log     : return GUIConsole.LogFilter.Log;
		case LogType.Warning : return GUIConsole.LogFilter.Warning;
		default: return GUIConsole.LogFilter.All;
		}
	}
}

internal static class LogFilterExtension{
	/// <summary>
	/// Log and any unlisted filter such as All are drawn white, Warning yellow and Error red.
	/// </summary>
	internal static UnityEngine.Color GetContentColor( this GUIConsole.LogFilter self ){
		switch( self ){
		case GUIConsole.LogFilter.Log : return UnityEngine.Color.white;
		case GUIConsole.LogFilter.Warning : return UnityEngine.Color.yellow;
		case GUIConsole.LogFilter.Error : return UnityEngine.Color.red;
		default : return UnityEngine.Color.white;
		}
	}
}
