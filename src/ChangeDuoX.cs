/*
 * Specializer that keeps a duo in front and adds a group whose size and layout depend on offset.
 * OnSetNumber gives the dancer count and OnSetAssignment fills slot 1 with a sub-name variant and
 * the later slots with drawn dancers. OnSetPlacement centres the duo, then hands the rest to the
 * formation picked by offset. OnReset clears the applied flag that OnSetNumber sets.
 */
using UnityEngine;

using System;


/// <summary>
/// Formation 1: extras stand in one row behind the duo. space.x is half the gap between them and
/// space.y is the depth behind the duo.
/// </summary>
[System.Serializable]
public class ChangeDuoXFormation1Data
{
	public Vector2		space	= Vector2.one;
}


[System.Serializable]
public class ChangeDuoXFormation2Data
{
	public float[]		angles;
	public Vector2[]	adjusts;

	public Vector2		radius	= Vector2.one;
	public Vector2		center	= Vector2.zero;
}


[System.Serializable]
public class ChangeDuoXFormation3Data
{
	public float		radius	= 1f;
}


[System.Serializable]
public class ChangeDuoXFormation4Data
{
	public Vector2		space	= Vector2.one;
}


[System.Serializable]
public class ChangeDuoXFormation5Data
{
	public Vector2		space	= Vector2.one;
	public Vector3		origin	= Vector3.zero;
}



[RequireComponent(typeof(SpecializerController))]
public class ChangeDuoX : MonoBehaviour, ISpecializer, ISpecializerSetAssignment, ISpecializerSetNumber, ISpecializerSetPlacement
{
	public ChangeDuoXFormation1Data	formation1;
	public ChangeDuoXFormation2Data	formation2;
	public ChangeDuoXFormation3Data	formation3;
	public ChangeDuoXFormation4Data	formation4;
	public ChangeDuoXFormation5Data	formation5;

	public int		textIndex	= 0;
	public Vector3	origin		= Vector3.zero;
	public Vector2	space		= Vector2.one;
	[HideInInspector]
	public bool		isApply		= false;

	/// <summary>
	/// Dancer counts that OnSetNumber reads for offsets 0 to 4, so offset 3 asks for 12 dancers:
	/// the duo plus 10.
	/// </summary>
	private readonly int[]	numbers	= new int[] { 2, 4, 7, 12, 12, 14 };

	private delegate void	OnSetPlacementFormationDelegate(ChangeDuoX instance, int offset, GameObject[] dancersWork, Vector3 position);

	/// <summary>
	/// Indexed by offset - 1: offsets 1 to 4 use formations 1 to 4, and offset 5 reuses formation
	/// 1.
	/// </summary>
	private OnSetPlacementFormationDelegate[]
		OnSetPlacementFormations =
			new OnSetPlacementFormationDelegate[]
			{
				OnSetPlacementFormation1,
				OnSetPlacementFormation2,
				OnSetPlacementFormation3,
				OnSetPlacementFormation4,
				OnSetPlacementFormation1,
			}
	;
	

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

		// Offset 5 gets 4 dancers, and any offset from 6 up gets just the duo, 2.
		if(offset < numbers.Length)
		{
			if(offset < 5)
			{
				return numbers[offset];
			}
			else
			{
				return 4;
			}
		}
		else
		{
			return 2;
		}
	}
	
	
	public bool OnSetAssignment(int offset, AssignmentParam param)
	{
		var dancer			= param.mDancers[0] as GameObject;

		var characterSubNames = ResourceData.GetCharacterSubNames(param.mainKey);
		var subNameIndex		= 0;

		// Only slot 1 is filled here. A missing hash entry or an empty sub-name list leaves slot 1
		// with slot 0's dancer.
		for(var i = 1; i < 2; ++i)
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

		// Offsets below 4 draw one dancer and repeat it in every slot after the duo. A null draw
		// falls back to slot 0's dancer.
		if(offset < 4)
		{
			dancer	= Formation.DrawDancer(param.remainderList) as GameObject;

			if(dancer == null)
			{
				dancer = param.mDancers[0] as GameObject;
			}

			for(var i = 2; i < param.mDancers.Length; ++i)
			{
				param.mDancers[i] = dancer;
			}
		}
		else if(offset == 4) // divide by 2 and 2
		{
			// Splits the slots after the duo into two halves. With 12 slots, divide = 10 / 2 + 2 =
			// 7, so slots 2 to 6 get one dancer and slots 7 to 11 another; an odd count puts the
			// extra slot in the second half.
			var divide	= (param.mDancers.Length - 2) / 2 + 2;

			dancer	= Formation.DrawDancer(param.remainderList) as GameObject;

			if(dancer == null)
			{
				dancer = param.mDancers[0] as GameObject;
			}

			for(var i = 2; i < divide; ++i)
			{
				param.mDancers[i] = dancer;
			}



			dancer	= Formation.DrawDancer(param.remainderList) as GameObject;

			if(dancer == null)
			{
				dancer = param.mDancers[0] as GameObject;
			}

			for(var i = divide; i < param.mDancers.Length; ++i)
			{
				param.mDancers[i] = dancer;
			}
		}
		else // random
		{
			for(var i = 2; i < param.mDancers.Length; ++i)
			{
				dancer	= Formation.DrawDancer(param.remainderList) as GameObject;

				if(dancer == null)
				{
					dancer = param.mDancers[0] as GameObject;
				}

				param.mDancers[i] = dancer;
			}
		}

		return true;
	}
	
	
	public bool OnSetPlacement(int offset, GameObject[] dancersWork)
	{
		var position = origin;

		// Centres the duo on x = 0, space.x apart. Afterwards y and z still come from origin, and
		// the formations build on them.
		position.x = -space.x * 0.5f;
		
		for(var i = 0; i < 2; ++i)
		{
			dancersWork[i].transform.position = position;

			position.x += space.x;
		}

		// Offset 0, and any offset past the formations, is the duo alone, so no formation runs.
		if(offset < 1 || offset > OnSetPlacementFormations.Length) return true;

		OnSetPlacementFormations[offset - 1](this, offset, dancersWork, position);
		
		return true;
	}


	//======================================================================================
	//	Formation 1
	//======================================================================================
	public static void OnSetPlacementFormation1(ChangeDuoX instance, int offset, GameObject[] dancersWork, Vector3 position)
	{
		// Extras start at -space.x and step by 2 * space.x, one row space.y behind the duo. With
		// two extras they stand at -space.x and +space.x.
		position.x	= -instance.formation1.space.x;
		position.z	+= instance.formation1.space.y;
		
		for(var i = 2; i < dancersWork.Length; ++i)
		{
			dancersWork[i].transform.position = position;

			position.x	+= instance.formation1.space.x * 2f;
		}
	}


	//======================================================================================
	//	Formation 2
	//======================================================================================
	public static void OnSetPlacementFormation2(ChangeDuoX instance, int offset, GameObject[] dancersWork, Vector3 position)
	{
		var center = instance.formation2.center;

		for(var i = 2; i < dancersWork.Length; ++i)
		{
			var index = i - 2;

			// When angles or adjusts is shorter than the number of extras, every surplus extra
			// uses entry 0 and so they share one spot.
			if(index >= instance.formation2.angles.Length || index >= instance.formation2.adjusts.Length)
			{
				index = 0;
			}

			var radian	= instance.formation2.angles[index] * Mathf.Deg2Rad;
			var adjust	= instance.formation2.adjusts[index];
			
			position.x	= instance.formation2.radius.x * Mathf.Cos(radian) + center.x;
			position.z	= instance.formation2.radius.y * Mathf.Sin(radian) + center.y;
			position.x	+= adjust.x;
			position.z	+= adjust.y;
			
			dancersWork[i].transform.position = position;
		}
	}


	//======================================================================================
	//	Formation 3
	//======================================================================================
	public static void OnSetPlacementFormation3(ChangeDuoX instance, int offset, GameObject[] dancersWork, Vector3 position)
	{
		var origin = position;
		origin.x = 0f;

		// Extras are spread evenly around the full circle; offset 3 gives 10 extras, 36 degrees
		// apart.
		var denominator = (float)(dancersWork.Length - 2);
		
		for(var i = 2; i < dancersWork.Length; ++i)
		{
			var angle = (i - 2) / denominator * 2f * Mathf.PI;
			
			position.x	= instance.formation3.radius * Mathf.Cos(angle) + origin.x;
			position.z	= instance.formation3.radius * Mathf.Sin(angle) + origin.z;
			
			dancersWork[i].transform.position	= position;
			// A yaw of 270 minus the angle turns each extra to face the centre. At angle 0 it
			// stands at +x and faces -x.
			dancersWork[i].transform.rotation	= Quaternion.Euler(0f, 270f - angle * Mathf.Rad2Deg, 0f);
		}
	}


	//======================================================================================
	//	Formation 4
	//======================================================================================
	public static void OnSetPlacementFormation4(ChangeDuoX instance, int offset, GameObject[] dancersWork, Vector3 position)
	{
		// Rows of five, centred on x = 0 at -2 to +2 times space.x. The first row is 1.3 * space.y
		// behind the duo, and each later row is space.y further.
		position.x	= -instance.formation4.space.x * 2f;
		position.z	+= instance.formation4.space.y * 1.3f;
		
		for(var i = 2; i < dancersWork.Length; ++i)
		{
			dancersWork[i].transform.position = position;

			position.x	+= instance.formation4.space.x;

			// After the fifth dancer of a row, x resets and z moves back one row; 10 extras make
			// two full rows.
			if((i - 2) % 5 == 4)
			{
				position.x	= -instance.formation4.space.x * 2f;
				position.z	+= instance.formation4.space.y;
			}
		}
	}


	//======================================================================================
	//	Formation 5
	//======================================================================================
	public static void OnSetPlacementFormation5(ChangeDuoX instance, int offset, GameObject[] dancersWork, Vector3 position)
	{
		// Rows sit space.y * sqrt(3) / 2 apart, the height of an equilateral triangle, so each
		// row's dancers fall between those of the row before.
		position.z	= instance.formation5.space.y * Mathf.Sqrt(3f) * 0.5f;
		position.x	= -instance.formation5.space.x;
		
		position	+= instance.formation5.origin;

		var rowSize	= 3;
		var numInRow	= 0;
		
		for(var i = 2; i < dancersWork.Length; ++i)
		{
			dancersWork[i].transform.position	= position;

			position.x	+= instance.formation5.space.x;
			numInRow	++;

			// Each full row starts a longer one, 3 then 4 then 5 dancers, with row k at k times
			// that height.
			if(numInRow >= rowSize)
			{
				position.z	= instance.formation5.space.y * Mathf.Sqrt(3f) * 0.5f * (rowSize - 1);
				position.x	= -instance.formation5.space.x * 0.5f * rowSize;
				
				position += instance.formation5.origin;

				rowSize		++;
				numInRow	= 0;
			}
		}
	}
}
