/*
 * Moves a camera along two paths over time. One path gives the camera position and the other the
 * point it looks at, both sampled at an accumulated time. Start finds the paths and camera by name
 * in static tables shared by every controller, and records the pose at time zero as the default
 * for frozen axes. Update applies the pose unless held, advances time unless paused, stopped or
 * held, and keeps finish and loop flags from the paths. Disabling any controller clears the shared
 * tables.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Per-axis flags; a set axis is pinned to the default pose recorded in Start.
/// </summary>
[System.Serializable]
public class Freeze {
	public bool x;
	public bool y;
	public bool z;
	public Freeze(){
		x = false;
		y = false;
		z = false;
	}
}

public class CameraController : MonoBehaviour {
	/// <summary>
	/// Shared by all controllers: scene PathBase objects and cameras keyed by name, filled by the
	/// first Start to run.
	/// </summary>
	private static Hashtable pathHash;
	private static Hashtable cameraHash;
	
	public string cameraPositionName;
	public PathBase cameraPosition;
	public string cameraTargetName;
	public PathBase cameraTarget;
	public string controlledCameraName;
	public Camera controlledCamera = null;
	
	[HideInInspector]
	public bool isPositionFinished = false;
	[HideInInspector]
	public bool isPositionLooped = false;
	[HideInInspector]
	public bool isTargetFinished = false;
	[HideInInspector]
	public bool isTargetLooped = false;
	[HideInInspector]
	public int countPositionLoop = 0;
	[HideInInspector]
	public int countTargetLoop = 0;
	
	[HideInInspector]
	public float time = 0;
	private Vector3 defaultPosition;
	private Vector3 defaultRotation;
	
	[HideInInspector]
	public bool isPause = false;
	[HideInInspector]
	public bool isStop = false;
	public bool isHold = false;
	
	[HideInInspector]
	public Freeze freezePosition = new Freeze();
	[HideInInspector]
	public Freeze freezeRotation = new Freeze();
	
	/// <summary>
	/// Once cleared, the next Start rescans the scene and picks up objects added since.
	/// </summary>
	void OnDisable()
	{
		if(pathHash != null){
			pathHash.Clear();
			pathHash = null;
		}
		if(cameraHash != null){
			cameraHash.Clear();
			cameraHash = null;
		}
	}
	
	private void AddRangeHash(Hashtable hash, Object[] array)
	{
		foreach(Object l_object in array){
			// Hashtable.Add throws on a duplicate key, so two paths or two cameras with the same
			// name stop the table build.
			hash.Add(l_object.name,l_object);
		}
	}

	void Start () 
	{
		
		if(pathHash == null){
			pathHash = new Hashtable();
			PathBase[] paths = GameObject.FindObjectsOfType<PathBase>();
			AddRangeHash(pathHash, paths);
		}
		if(cameraHash == null){
			cameraHash = new Hashtable();
			Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
			AddRangeHash(cameraHash, cameras);
		}
		
		// The stored names, not the serialized references, decide the targets; a name with no
		// entry gives null.
		cameraPosition = pathHash[cameraPositionName] as PathBase;
		cameraTarget = pathHash[cameraTargetName] as PathBase;
		controlledCamera = cameraHash[controlledCameraName] as Camera;
		
		// Without both paths no default pose is recorded, and Update stays idle.
		if(cameraPosition == null || cameraTarget == null){
			return;
		}
		
		time = 0;
		Vector3 position = cameraPosition.GetPosition(time);
		Vector3 lookAt = cameraTarget.GetPosition(time);
		Quaternion rotation = Quaternion.LookRotation( lookAt - position, Vector3.up);

		defaultPosition = position;
		defaultRotation = rotation.eulerAngles;
	}
	
	/// <summary>
	/// Places the controlled camera at the default pose recorded by Start; it does nothing without
	/// a camera.
	/// </summary>
	private void StartController () 
	{
		if(controlledCamera == null)	return;
		controlledCamera.transform.position = defaultPosition;
		controlledCamera.transform.rotation = Quaternion.Euler(defaultRotation);
	}
	
	void Update () 
	{
		if(cameraPosition == null || cameraTarget == null || controlledCamera == null)	return;
		
		Vector3 position, lookAt;
		Quaternion rotation;
		if(!GetCameraInformation(out position, out lookAt, out rotation)) return;
		
		if(!isHold){
			controlledCamera.transform.position = position;
			controlledCamera.transform.rotation = rotation;
			
		}
		
		// Hold both stops time and leaves the camera where it is.
		if(!isPause && !isStop && !isHold)
			time += Time.deltaTime;
		
		// The finished flags stay set until ResetCameraController, and a loop also counts as
		// finished; the looped flags follow the paths each frame.
		isPositionFinished |= cameraPosition.isFinished || cameraPosition.isLooped;
		isPositionLooped = cameraPosition.isLooped;
		isTargetFinished |= cameraTarget.isFinished || cameraTarget.isLooped;
		isTargetLooped = cameraTarget.isLooped;
		
		// Counts one for each frame in which a path reports looped.
		if(isPositionLooped) countPositionLoop ++;
		if(isTargetLooped) countTargetLoop ++;
	}
	
	/// <summary>
	/// Samples both paths at the current time and pins any frozen position or rotation axis to its
	/// default. It returns false with a zero pose when a path is missing.
	/// </summary>
	public bool GetCameraInformation(out Vector3 position, out Vector3 lookAt, out Quaternion rotation)
	{
		if(cameraPosition == null || cameraTarget == null)	{			
			position = Vector3.zero;
			lookAt = Vector3.zero;
			rotation = Quaternion.identity;
			Debug.Log ("cameraPosition or cameraTarget is null.");
			return false;
		}
		
		position = FreezePosition(cameraPosition.GetPosition(time));
		lookAt = cameraTarget.GetPosition(time);
		Quaternion unlimitedRotation = Quaternion.LookRotation( lookAt - position, Vector3.up);
		Vector3 eulerAngles = unlimitedRotation.eulerAngles;
		// Freezing works on Euler angles, so a frozen x keeps its default pitch while yaw still
		// follows the target.
		if(freezeRotation.x) eulerAngles.x = defaultRotation.x;
		if(freezeRotation.y) eulerAngles.y = defaultRotation.y;
		if(freezeRotation.z) eulerAngles.z = defaultRotation.z;
		
		rotation = Quaternion.Euler(eulerAngles);
		
		return true;
	}
	
	private Vector3 FreezePosition(Vector3 position)
	{
		if(freezePosition.x) position.x = defaultPosition.x;
		if(freezePosition.y) position.y = defaultPosition.y;
		if(freezePosition.z) position.z = defaultPosition.z;
		return position;
	}
	
	/// <summary>
	/// Rewinds both paths and this controller's time and clears the flags and loop counts; the
	/// camera moves on the next Update.
	/// </summary>
	public void ResetCameraController()
	{
		if(cameraPosition == null || cameraTarget == null)	return;
		
		cameraPosition.ResetPath();
		cameraTarget.ResetPath();
		
		isPositionFinished = false;
		isPositionLooped = false;
		isTargetFinished = false;
		isTargetLooped = false;
		
		countPositionLoop = 0;
		countTargetLoop = 0;
		
		time = 0.0f;
	}
}
