using UnityEngine;

//SkinnedMeshRendererにアタッチ
public class MakeAsymmetry : MonoBehaviour
{
	//Awakeで左側の頂点のUVのXを1.0ずらす
	void Awake()
	{
		SkinnedMeshRenderer renderer = GetComponent<SkinnedMeshRenderer>();
		Mesh mesh                    = renderer.sharedMesh;
		Vector3[] vertices           = mesh.vertices;
		Vector2[] uvs                = mesh.uv;
		// Assumes uv has one entry per vertex.
		for (int i = 0; i < vertices.Length; ++i)
		{
			if (vertices[i].x < 0.0f && uvs[i].x > 0.0f && uvs[i].x <= 1.0f)
			{
				// Adding 1 shifts left-side UVs into the next tile so that side can use a
				// different texture area; UVs already there are left as they are.
				uvs[i].x += 1.0f;
			}
		}
		// Writes to the shared mesh, so every renderer using it sees the change.
		mesh.uv = uvs;
	}
}
