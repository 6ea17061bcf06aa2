/*
 * Streams a WebCamTexture at the requested size and frame rate into a material, using the
 * renderer's own material if none is set. SetWebCamTexture records the settings; in play mode it
 * stops and destroys any previous texture before it creates and plays the new one.
 */
using UnityEngine;

[AddComponentMenu("SAKit/Utilities/Web Camera")]
public class SAWebCam : MonoBehaviour {
	[TextureSize]
	public int width=512;
	[TextureSize]
	public int height=512;
	[Range(1,120)]
	public int fps=60;
	[HideInInspector]
	public WebCamTexture webcam=null;
	public Material targetMaterial=null;
	public string texturePropertyName = null;
		
	// Use this for initialization
	void Start () {
		SetWebCamTexture(width, height, fps);
		
	}
	public void SetWebCamTexture(int w,int h,int f){
		width=w;
		height=h;
		fps=f;
		if(Application.isPlaying){
			if (null != webcam) {
				webcam.Stop();
				Destroy(webcam);
			}
			webcam = new WebCamTexture(w,h,f);
			
			if(targetMaterial==null)
				targetMaterial = GetComponent<Renderer>().material;
			
			// A null or empty property name targets mainTexture.
			if(texturePropertyName==null || texturePropertyName.Length==0)
				targetMaterial.mainTexture = webcam;
			else
				targetMaterial.SetTexture(texturePropertyName,webcam);
			webcam.Play();

		}
	}
}
