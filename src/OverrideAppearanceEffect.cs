/*
 * Exposes, through IMaterialCollection, every shared material on the renderers under the
 * appearance object. It returns an empty array when no appearance is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverrideAppearanceEffect : MonoBehaviour, IMaterialCollection {

    public GameObject appearance;
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
	public SEManager.SEID seID = SEManager.SEID.Invalid;

	public Material[] materials {
        get {
            if (appearance == null)
                return new Material[0];
            var trs = new List<Transform>();
            GameObjectUtility.GetAllTransform(appearance.transform, ref trs);
            // 全てのマテリアル取得
            var renderers = GameObjectUtility.GetComponentsInChildren<Renderer>(trs);
            var materialsWork = new List<Material>();
            foreach(var renderer in renderers) {
                // SharedMaterials are the material assets themselves, so editing them affects
                // every renderer that uses them. The whole list is rebuilt on each read.
                materialsWork.AddRange(renderer.sharedMaterials);
            }
            return materialsWork.ToArray();
        }
    }
}
