using UnityEngine;

/// <summary>
/// A component that can put any of these materials on its dancer; Formation reads them to re-find their
/// shaders after loading from an asset bundle.
/// </summary>
public interface IMaterialCollection
{
	Material[] materials { get; }
}
