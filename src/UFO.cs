/*
 * Makes the object appear at random on a sphere around the world origin, drift there for a set
 * time, then hide. While hidden, each Update shows it with chance probably. While shown, a timer
 * counts down, the angles wander, and position and facing are rebuilt from them every frame.
 */
using System;
using UnityEngine;

public class UFO : MonoBehaviour
{
	//===============================================
	//インスペクタ参照
	//===============================================
	public float  distance = 17.5f;
	public float probably  = 0.01f;
	public float time      = 10;
	
	private bool  isAppear;
	private float timer;
	
	private float elevation;
	private float azimuth;
	
	//===============================================
	//初期化
	//===============================================
	void Start () {
		this.gameObject.GetComponent<Renderer>().enabled = false;
	}
	
	//===============================================
	//更新
	//===============================================
	
	
	void Update () {
		if(isAppear)
		{
			//表示中
			timer -= Time.deltaTime;
			if(timer < 0)
			{
				isAppear = false;
				this.gameObject.GetComponent<Renderer>().enabled = false;
			}
			
			// Elevation drifts by up to ±0.001 rad per frame and is clamped between 22.5° and
			// 67.5° (about 0.393 to 1.178 rad). Azimuth drifts without bound.
			elevation = Mathf.Clamp(elevation + UnityEngine.Random.value * 0.002f - 0.001f, 22.5f/180.0f*Mathf.PI, 67.5f/180.0f*Mathf.PI);
			azimuth += UnityEngine.Random.value * 0.002f - 0.001f;
			
			// 順回転
			float x = distance*Mathf.Cos(elevation) * Mathf.Cos(azimuth);
			float y = distance*Mathf.Sin(elevation);
			float z = distance*Mathf.Cos(elevation) * Mathf.Sin(azimuth);
			Vector3 pos = new Vector3(x, y, z);
			
			this.transform.position = pos;
			// Faces along the line from the origin, so the object looks outward.
			this.transform.rotation = Quaternion.LookRotation(pos);
			
		} else if(UnityEngine.Random.value < probably)
		{
			//呼び出し
			isAppear = true;
			this.gameObject.GetComponent<Renderer>().enabled = true;
			// The starting elevation is between 22.5° and 45°, below the 67.5° drift cap.
			elevation = UnityEngine.Random.Range(22.5f/180.0f*Mathf.PI, 45.0f/180.0f*Mathf.PI);
			azimuth = UnityEngine.Random.value * Mathf.PI * 2;
			
			// 順回転
			float x = distance*Mathf.Cos(elevation) * Mathf.Cos(azimuth);
			float y = distance*Mathf.Sin(elevation);
			float z = distance*Mathf.Cos(elevation) * Mathf.Sin(azimuth);
			Vector3 pos = new Vector3(x, y, z);
			
			this.transform.position = pos;
			this.transform.rotation = Quaternion.LookRotation(pos);
			
			timer = time;
		}
	}
	
}
