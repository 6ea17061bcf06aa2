/*
 * Picks a weighted-random normal or ruffled hair type at start and sets blend shape i to entry i's
 * matching weight once; nothing changes it afterwards.
 */
using UnityEngine;
using System.Linq;


[System.Serializable]
public class HairTypeData
{
	public bool		isRuffle;
	public int		ratio	= 10;
}


[System.Serializable]
public class HairTypeBlend
{
	public float	normal;
	public float	ruffle;
}


public class ChangeHairType : MonoBehaviour
{
	public SkinnedMeshRenderer	meshRenderer;
	public HairTypeData[]		hairTypes;
	public HairTypeBlend[]		hairTypeBlends;

	private bool				isRuffle;
	

	void Start()
	{
		if(hairTypes == null || hairTypes.Length == 0) return;
		
		var sum = hairTypes.Select(hairType => hairType.ratio).Sum();
		var n = (int)(Random.value * sum);
		var isInMenu = Formation.sharedInstance.isFromMenu;
		// n is reduced by each ratio until it turns negative, and that type is chosen. From the
		// menu, the first type is used.
		var typeData = isInMenu ? hairTypes[0] : hairTypes.Where(hairType => (n -= hairType.ratio) < 0).FirstOrDefault();

		if(typeData == null) return;

		isRuffle = typeData.isRuffle;

		SetBlend();
	}


	void SetBlend()
	{
		for(var i = 0; i < hairTypeBlends.Length; ++i)
		{
			var u	= isRuffle ? hairTypeBlends[i].ruffle	: hairTypeBlends[i].normal;
			
			meshRenderer.SetBlendShapeWeight(i, u);
		}
	}
}
