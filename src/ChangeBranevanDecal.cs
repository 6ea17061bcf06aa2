/*
 * Builds a decal texture from image bytes fetched for an index and colorIndex. It then sets that
 * texture as "_DecalTex" on the material of the first child renderer. OnInitialize remaps the
 * index through a table picked by max and stores the results. It then calls CreateBranevanDecal,
 * which destroys the old texture before loading a new one.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[RequireComponent(typeof(SpecializerController))]
public class ChangeBranevanDecal : MonoBehaviour, ISpecializer, ISpecializerInitialize {
	private Texture2D branevanDecal;
	private int currentIndex;
	private int currentMax;
	public int colorIndex;

	private static void GetBranevanDecalImage(int index, int colorIndex, ref System.IntPtr byteData, ref int dataSize) {
	}

	public void OnReset() {
	}
	
	void OnDisable() {
		if (branevanDecal != null)
			Destroy(branevanDecal);
	}
	
	public void CreateBranevanDecal(int index) {
		System.IntPtr byteData = default(System.IntPtr);
		int dataSize = 0;
		GetBranevanDecalImage(index, colorIndex, ref byteData, ref dataSize);
		if (branevanDecal != null)
			DestroyImmediate(branevanDecal);
		if (dataSize > 0) {
			var buf = new byte[dataSize];
			Marshal.Copy(byteData, buf, 0, dataSize);
			// LoadImage resizes the texture to the decoded image, so 512×512 is only a starting
			// size. The native buffer is freed only after its bytes are copied.
			var branevanDecalTex = new Texture2D(512, 512, TextureFormat.ARGB32, false);
			branevanDecalTex.LoadImage(buf);
			branevanDecalTex.Apply();
			branevanDecal = branevanDecalTex;
			Android_Common.FreeIntPtr(byteData);
		}
	}
	
	public void UpdateDecal() {
		OnInitialize(currentIndex, currentMax);
	}
	
	public void OnInitialize(int index, int max) {
		var overrideIndex = new int[][] {
			new int[] {0},
			new int[] {0, 1},
			new int[] {1, 0, 2},
		};
		// Max selects a row of overrideIndex. With max 3, clamp(2,0,2) is 2, so the row is {1,0,2}
		// and index 0 becomes 1. Max 0 or less uses row {0}, and an index past the end of its row
		// is kept.
		max = Mathf.Clamp(max - 1, 0, overrideIndex.Length - 1);
		if (index < overrideIndex[max].Length)
			index = overrideIndex[max][index];
		currentIndex = index;
		currentMax = max;
		CreateBranevanDecal(index);
		Renderer decalRenderer = GetComponentInChildren<Renderer>();
		decalRenderer.material.SetTexture("_DecalTex", branevanDecal);
	}
	
}
