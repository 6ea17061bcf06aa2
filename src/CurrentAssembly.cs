/*
 * Finds the loaded assemblies whose simple names are among the four script assembly names in
 * currentNames. The search runs on the first read of assemblies, and the result is cached for the
 * rest of the domain's life.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

// Editorディレクトリの中に記載すると、
// Assmbly-CSharp から参照ができないため、
// 今現在のディレクトリに記載する
public static class CurrentAssembly
{
	private static Assembly[] m_Assemblies = null;
	private static string[] currentNames = new string[] {
		"Assembly-CSharp-firstpass",
		"Assembly-CSharp",
		"Assembly-UnityScript-firstpass",
		"Assembly-UnityScript"
	};

	private static void InitAssemblies ()
	{
		var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies ();
		var list = new List<Assembly> ();
		foreach (var assembly in loadedAssemblies) {
			if (Array.IndexOf (currentNames, assembly.GetName ().Name) >= 0) {
				list.Add (assembly);
			}
		}
		// The result is cached even when empty. Assemblies that load after the first read are
		// never added.
		m_Assemblies = list.ToArray ();
	}

	/// <summary>
	/// Assembly-CSharp ｱｾﾝﾌﾞﾘｰ
	/// </summary>
	public static Assembly[] assemblies {
		get { 
			if (m_Assemblies == null) {
				InitAssemblies ();
			}
			return m_Assemblies;
		}
	}
}
