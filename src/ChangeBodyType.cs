/*
 * Picks a weighted-random slim or fat body at start and scales the Appearance by its size. Then
 * every LateUpdate sets blend shape i from blend entry i, somewhere between its non-idle and idle
 * weights, following the animator's Idle state. Without an Animator the component disables itself.
 */
using UnityEngine;
using System.Linq;


[System.Serializable]
public class BodyTypeData
{
	public bool		isFat;
	public int		ratio	= 10;
	public float	size	= 1f;
}


[System.Serializable]
public class BodyTypeBlend
{
	public float	slim;
	public float	slimIdle;
	public float	fat;
	public float	fatIdle;
}


public class ChangeBodyType : MonoBehaviour
{
	public SkinnedMeshRenderer	meshRenderer;
	public BodyTypeData[]		bodyTypes;
	public BodyTypeBlend[]		bodyTypeBlends;

	private Animator			animator;
	private bool				isFat;


	void Start()
	{
		animator = GetComponent<Animator>();

		if(animator == null)
		{
			enabled = false;

			return;
		}

		if(bodyTypes == null || bodyTypes.Length == 0) return;

		var sum = bodyTypes.Select(bodyType => bodyType.ratio).Sum();
		var n = (int)(Random.value * sum);
		var isInMenu = Formation.sharedInstance.isFromMenu;
		// Each ratio is subtracted from n until n goes negative. With ratios 10 and 30 and n = 15,
		// n becomes 5 and then -25, so the second type is chosen. From the menu, the first type is
		// always used.
		var typeData = isInMenu ? bodyTypes[0] : bodyTypes.Where(bodyType => (n -= bodyType.ratio) < 0).FirstOrDefault();

		if(typeData == null) return;

		isFat = typeData.isFat;

		var appearance = GetComponent<Appearance>();

		if(appearance == null) return;

		appearance.actualScale = Vector3.one * typeData.size;

		SetBlend();
	}


	void LateUpdate()
	{
		SetBlend();
	}


	void SetBlend()
	{
		var state0	= animator.GetCurrentAnimatorStateInfo(0);
		var state1	= animator.GetNextAnimatorStateInfo(0);
		var isIdle0	= state0.IsName("Idle");
		var isIdle1	= state1.IsName("Idle");

		var u	= 0f;

		if(animator.IsInTransition(0))
		{
			if(isIdle0 || isIdle1)
			{
				u = animator.GetAnimatorTransitionInfo(0).normalizedTime;
			}
		}

		// u is 1 while in Idle and 0 in any other state. During a transition into or out of Idle
		// it follows the transition's progress, reversed when leaving Idle.
		if(isIdle0)
		{
			u = 1f - u;
		}

		for(var i = 0; i < bodyTypeBlends.Length; ++i)
		{
			var u0 = isFat ? bodyTypeBlends[i].fat		: bodyTypeBlends[i].slim;
			var u1 = isFat ? bodyTypeBlends[i].fatIdle	: bodyTypeBlends[i].slimIdle;

			meshRenderer.SetBlendShapeWeight(i, Mathf.Lerp(u0, u1, u));
		}
	}
}
