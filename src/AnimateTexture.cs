/*
 * Plays a sequence of texture offsets on one material of a renderer, then waits a random interval
 * and plays it again. Update switches between a waiting phase, where sequenceCount is negative,
 * and a stepping phase. In the stepping phase each entry's time sets how long its offset holds,
 * and a zero return from SetTexture ends the run.
 */
using UnityEngine;

public class AnimateTexture : MonoBehaviour
{
	public Renderer targetRenderer;
	
	public int index;
	private Material target;

	public float intervalMin = 1.0f;
	public float intervalMax = 3.0f;
	public AnimateTextureData[] animateTextureData;
	
	private float waitTimer;
	private float stepTimer;
	private int sequenceCount;
	
	void Start ()
	{
		if(targetRenderer == null){
			this.enabled = false;
			return;
		}
		
		target = targetRenderer.materials[index];
		if(target == null || animateTextureData.Length == 0){
			this.enabled = false;
			return;
		}
		waitTimer = Random.Range(intervalMin, intervalMax);
		stepTimer = 0.0f;
		sequenceCount = -1;
	}

	void Update ()
	{
		if(sequenceCount < 0){
			waitTimer -= Time.deltaTime;
			if(waitTimer <= 0.0f){
				sequenceCount = 0;
				stepTimer = SetTexture(sequenceCount);
			}
		}else{
			stepTimer -= Time.deltaTime;
			if(stepTimer <= 0.0f){
				sequenceCount++;
				stepTimer = SetTexture(sequenceCount);
				// Running past the last entry, or reaching an entry whose time is 0 or less, ends
				// the run and starts a new random wait.
				if(stepTimer <= 0.0f){
					sequenceCount = -1;
					waitTimer = Random.Range( intervalMin, intervalMax );
				}
			}
			
		}
	}
	
	/// <summary>
	/// Applies entry count's offset to _MainTex and returns its hold time, or 0 once count runs
	/// past the array.
	/// </summary>
	private float SetTexture (int count)
	{
		if(count >= animateTextureData.Length) return 0.0f;
		
		target.SetTextureOffset("_MainTex", animateTextureData[count].offset);
		return animateTextureData[count].time;
	}
}
