/*
 * Builds one curved billboard quad per renderer material and spaces the quads evenly on a circle
 * of the given radius around the local origin. Each quad is its own submesh, so material i draws
 * quad i. The mesh is built once, in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
public class PlaceBoard : MonoBehaviour
{
	public Vector2	pictureSize;
	public Vector2	movieSize;
	
	public float	height = 1.0f;
	public float	radius = 10.0f; 
	
	private MeshFilter meshFilter;
	
	private void Start ()
	{
		meshFilter = GetComponent<MeshFilter>();
		meshFilter.mesh = new Mesh();
		UpdateBoard();
	}
	
	private void Update ()
	{
	}
	
	/// <summary>
	/// An angle of 0 maps to (0, y, radius), and angles grow toward +x.
	/// </summary>
	private Vector3 CalcPosition ( float angle , float dy )
	{
		float z = radius * Mathf.Cos(angle);
		float x = radius * Mathf.Sin(angle);
		float y = height + dy;
		
		return new Vector3 (x, y, z);
	}
	
	private void UpdateBoard () 
	{
		if ( meshFilter == null )
			return;
			
		int nMaterials = GetComponent<Renderer>().materials.Length;

		if ( 0 >= nMaterials )
			return;

		Mesh mesh = meshFilter.mesh;
		
		int length =  nMaterials * 4;
		Vector3[] vertices = new Vector3[length];
		Vector2[] uv = new Vector2[length];
		Color[] colors = new Color[length];
		
		//Set mesh vertices.
		int index = 0;
		
		// Dividing by the radius turns a width into a half-angle in radians. With pictureSize.x =
		// 2 and radius = 10, a quad spans angle ± 0.2 rad, which is an arc of about 4 units. With
		// four materials the centres sit at 0, π/2, π and 3π/2.
		float picWidthR = pictureSize.x / radius;
		float movWidthR = movieSize.x / radius;
		List<int[]> triangles = new List<int[]>();
		
		for (int i = 0; i < nMaterials; ++i)
		{
			bool isMovie = false;
			float widthR = isMovie ? movWidthR : picWidthR;
			// This local height is a half-height that shadows the field. The quad runs from the
			// field height minus it to the field height plus it.
			float height = isMovie ? movieSize.y : pictureSize.y;
			float angle = 2.0f * Mathf.PI / nMaterials * i;
			vertices[index + 0] = CalcPosition (angle - widthR , -height);
			vertices[index + 1] = CalcPosition (angle - widthR , height);
			vertices[index + 2] = CalcPosition (angle + widthR , height);
			vertices[index + 3] = CalcPosition (angle + widthR , -height);
			
			uv[index+0] = new Vector2 (0.0f, 0.0f);
			uv[index+1] = new Vector2 (0.0f, 1.0f);
			uv[index+2] = new Vector2 (1.0f, 1.0f);
			uv[index+3] = new Vector2 (1.0f, 0.0f);
			
			colors[index+0] = Color.white;
			colors[index+1] = Color.white;
			colors[index+2] = Color.white;
			colors[index+3] = Color.white;
			
			int[] quadTriangles = new int[6] {
				index ,
				index + 2 ,
				index + 1 ,
				index,
				index + 3 ,
				index + 2
			};
			
			triangles.Add (quadTriangles);
			
			index += 4;
		}
		
		
		//Draw mesh
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.colors = colors;
		// The submesh count must be set before SetTriangles, because a submesh index past the
		// count is rejected.
		mesh.subMeshCount = nMaterials;
		
		for (int i = 0 ; i < triangles.Count ; i++)
		{
			mesh.SetTriangles(triangles[i] , i);
		}

		mesh.RecalculateNormals();
	}
}
