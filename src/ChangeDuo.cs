/*
 * Specializer for a fixed pair: slot 0 keeps the main character, the later slots get its sub-name
 * variants, and the two stand side by side across x.
 */
using UnityEngine;




[RequireComponent(typeof(SpecializerController))]
public class ChangeDuo : MonoBehaviour, ISpecializer, ISpecializerSetAssignment, ISpecializerSetNumber, ISpecializerSetPlacement
{
	public int		textIndex	= 0;
	public Vector3	origin		= Vector3.zero;
	public Vector2	space		= Vector2.one;
	[HideInInspector]
	public bool		isApply		= false;


	//======================================================================================
	//	method
	//======================================================================================
	public void OnReset()
	{
		isApply = false;
	}
	
	public int OnSetNumber(int offset)
	{
		isApply = true;

		return 2;
	}
	
	
	public bool OnSetAssignment(int offset, AssignmentParam param)
	{
		var dancer			= param.mDancers[0] as GameObject;

		var characterSubNames = ResourceData.GetCharacterSubNames(param.mainKey);
		var subNameIndex		= 0;

		// Each slot after 0 takes the next "mainKey-subName" entry. Once the sub-names run out the
		// previous dancer is kept, and a missing entry falls back to slot 0's dancer.
		for(var i = 1; i < param.mDancers.Length; ++i)
		{
			if(subNameIndex < characterSubNames.Length)
			{
				dancer = param.dancersHash[param.mainKey + "-" + characterSubNames[subNameIndex++]] as GameObject;
			}

			if(dancer == null)
			{
				dancer = param.mDancers[0] as GameObject;
			}

			param.mDancers[i] = dancer;
		}

		return true;
	}
	
	
	public bool OnSetPlacement(int offset, GameObject[] dancersWork)
	{
		var position = origin;

		// x starts at -space.x / 2 so the pair is centred on x = 0; space.x 2 puts them at -1 and
		// 1. origin.x is ignored.
		position.x = -space.x * 0.5f;

		for(var i = 0; i < 2; ++i)
		{
			dancersWork[i].transform.position = position;

			position.x += space.x;
		}
		
		return true;
	}
}
