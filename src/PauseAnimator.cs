/*
 * Stops and restarts a dancing character's Animator as playback pauses and resumes, but only while
 * the modifier is shown. The "isDance" bool doubles as an edge guard: OnPause acts only while it
 * is true and OnResume only while it is false, so the repeated per-frame calls do nothing after
 * the first. Resuming cross-fades into the state that matches the "condition" integer and clears
 * the AnimationHelper flag that pausing set.
 */
using UnityEngine;

public class PauseAnimator : PauseBase
{
	private Animator animator;
	private AppearanceBase appearance;
	private SADanceBaseModifier modifier;
	
	protected override void Awake()
	{
		base.Awake();
		
		animator = GetComponent<Animator>();
		appearance = GetComponent<AppearanceBase>();
		modifier = GetComponent<SADanceBaseModifier>();
	}
	
	private bool IsOverAppearance
	{
		get { return appearance != null && appearance.isOver; }
	}
	
	private bool IsShowModifier 
	{
		get { return (modifier != null && !modifier.isHidden); }
	}
	
	protected override void OnPause()
	{
		if ( !IsShowModifier )
			return;
		
		if ( animator != null ) 
		{
			if ( !animator.GetBool("isDance") )
				return;
				
			animator.SetBool("isDance" , false);
			
			AnimationHelper helper = GetComponent<AnimationHelper>();
			if (helper != null)
				helper.isAnimation = true;
		}
	}
	
	protected override void OnResume()
	{
		if ( !IsShowModifier )
			return;
			
		if ( animator != null ) {
			if (animator.GetBool("isDance"))
				return;

			animator.SetBool("isDance" , true);
			
			// Any condition value without a case falls back to "Dance".
			DanceCondition nowCondition = (DanceCondition)animator.GetInteger("condition");
			string animName;
			
			switch (nowCondition) {
				case DanceCondition.Dancing:	animName = "Dance"; break;
				case DanceCondition.TakeBeat:	animName = "TakeBeat"; break;
				case DanceCondition.Tired:		animName = "Tired"; break;
				default:						animName = "Dance"; break;
			}
			
			animator.CrossFadeInFixedTime(animName , 0.28f);
			
			AnimationHelper helper = GetComponent<AnimationHelper>();
			if (helper != null)
				helper.isAnimation = false;
		}
	}
}
