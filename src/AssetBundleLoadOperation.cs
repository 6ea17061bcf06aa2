/*
 * Wraps asset bundle loads as enumerators that Unity coroutines can yield on: MoveNext keeps the
 * coroutine waiting until IsDone reports true, while each subclass's Update says whether it still
 * needs polling. The simulation variants finish immediately. The manifest operation polls its base
 * load and, once the request completes, publishes the manifest to AssetBundleManager.
 */
using UnityEngine;
using System.Collections;

public abstract class AssetBundleLoadOperation : IEnumerator
{
	/// <summary>
	/// Always null, so each yield step simply waits one frame before MoveNext is checked again.
	/// </summary>
	public object Current
	{
		get { return null; }
	}
	
	public bool MoveNext()
	{
		return !IsDone();
	}
	public void Reset() {}
	
	public abstract bool Update();
	
	public abstract bool IsDone();
}

public class AssetBundleLoadLevelSimulationOperation : AssetBundleLoadOperation
{
	public AssetBundleLoadLevelSimulationOperation()
	{
	}
	
	public override bool Update()
	{
		return false;
	}
	
	public override bool IsDone()
	{
		return true;
	}
}

public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
{
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
	Object m_SimulatedObject;
	
	public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
	{
		m_SimulatedObject = simulatedObject;
	}
	
	public override T GetAsset<T>()
	{
		return m_SimulatedObject as T;
	}
	
	public override bool Update()
	{
		return false;
	}
	
	public override bool IsDone()
	{
		return true;
	}
}

public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
	public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
	: base(bundleName, assetName, type)
	{
	}

	public override bool Update()
	{
		base.Update();

		// m_Request comes from the base class; until it exists and reports done, Update returns
		// true to ask for another poll.
		if (m_Request != null && m_Request.isDone)
		{
			AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
			// Returning false signals the caller that this operation needs no further Update
			// calls.
			return false;
		}
		else
			return true;
	}
}
