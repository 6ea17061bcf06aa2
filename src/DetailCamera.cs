/*
 * Orbit camera state in spherical form: latitude and longitude in radians around an origin, plus a
 * field of view. SetLocation turns a camera position and look point into these angles, GetPosition
 * turns them back into a pose at a given distance, and UpdateLookAt eases the origin toward a new
 * look point. Only SetLocation sets initialized.
 */
using UnityEngine;

[System.Serializable]
public class DetailCamera
{
		/// <summary>
		/// Latitude bounds of plus and minus 89 degrees, stored in radians.
		/// </summary>
		public readonly float maxLatitude =  89.0f * Mathf.Deg2Rad;
		public readonly float minLatitude = -89.0f * Mathf.Deg2Rad;

		public bool initialized = false;

		public float latitude;
		public float longitude;
		public float fieldOfView;
		
		public Vector3 origin;
		
		public Vector3 offset;
		
		[HideInInspector]
		public bool isUseMinLatitude;

		public DetailCamera (bool isUseMinLatitude_)
		{
				isUseMinLatitude = isUseMinLatitude_;
				initialized = false;
		}

		public void SetLocation (Vector3 position, Vector3 lookAt)
		{
				origin = lookAt;
				position -= lookAt;
	
				// Longitude runs in the XZ plane from +X toward +Z, and latitude runs up from that
				// plane; e.g. an offset of (0,1,1) gives longitude 90° and latitude 45°.
				longitude = Mathf.Atan2 (position.z, position.x);
				latitude = Mathf.Atan2 (position.y, Mathf.Sqrt (position.x * position.x + position.z * position.z));
				// Needs a main camera in the scene.
				fieldOfView = Camera.main.fieldOfView;
		
				initialized = true;
		}
	
		public float GetMinLatitude (float distance)
		{
				if (isUseMinLatitude)
						return minLatitude;
				// 視野角に含まれる最下部の座標を基準に回転角度を
				// 勿論球体上の位置に固定する必要はなく、もう少し上に上がっても問題は無い

				Camera camera = Camera.main;
				// cv is half the near plane's height at this field of view; ev is the hypotenuse
				// of the right triangle with legs dv and cv.
				float cv = camera.nearClipPlane * Mathf.Tan (this.fieldOfView * Mathf.Deg2Rad / 2.0f);

				float dv = distance - camera.nearClipPlane;
				float ev = Mathf.Sqrt (dv * dv + cv * cv);

				// COF adds 2 degrees. If origin.y exceeds ev in magnitude, Acos returns NaN.
				return -RD90 + Mathf.Acos (origin.y / ev) + Mathf.Acos (dv / ev) + COF;
		}
	
		public void GetMinMaxOffset (float distance, float margin, out float min, out float max)
		{
				// Half the view's height at distance, less margin, and never below zero; e.g.
				// distance 10, field of view 90° and margin 2 give -8 to 8.
				float range = Mathf.Max (Mathf.Abs (distance * Mathf.Tan (fieldOfView * Mathf.Deg2Rad / 2.0f)) - margin, 0.0f);
				min = -range;
				max =  range;
		}

		public bool UpdateLookAt (Vector3 lookAt)
		{
				// Each call closes 1% of the gap, so the origin trails a moving target; about 69
				// calls halve the gap. It always returns true.
				origin = Vector3.Lerp (origin, lookAt, K);
				return true;
		}
	
		/// <summary>
		/// The camera pose on the orbit: distance from the origin at this latitude and longitude,
		/// looking at the origin.
		/// </summary>
		public void GetPosition (float distance, out Vector3 position, out Quaternion rotation)
		{
				Vector3 direction = new Vector3 (Mathf.Cos (latitude) * Mathf.Cos (longitude), Mathf.Sin (latitude), Mathf.Cos (latitude) * Mathf.Sin (longitude));
				position = origin + direction * distance;
				rotation = Quaternion.LookRotation (-direction);
		}

		/// <summary>
		/// As GetPosition, with the device's tilt (the gyroscope's attitude) turning the view.
		/// </summary>
		public void GetPositionWithGyro (float distance, out Vector3 position, out Quaternion rotation)
		{
				GetPosition (distance, out position, out rotation);
				Quaternion attitude = Input.gyro.attitude;
				// The device's right-handed attitude in Unity's left-handed space.
				rotation = rotation * new Quaternion (attitude.x, attitude.y, -attitude.z, -attitude.w);
		}

		// const 
		private const float RD90 = Mathf.PI / 2.0f;
		private const float COF = Mathf.PI / 90.0f;
		private const float K = 0.01f;
}
