using UnityEngine;

/// <summary>
/// Told when a formation's dancers are placed (Prepare) and before they are removed (Release).
/// Formation delivers both by SendMessage.
/// </summary>
public interface IPrepare
{
	void Prepare(GameObject[] dancers);
	void Release(GameObject[] dancers);
}
