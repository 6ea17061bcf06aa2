using UnityEngine;

// The formation hooks that a dancer's components offer (ChangeDuo, ChangeSize, ...). SpecializerController
// collects them from its object into the delegates below, and Formation calls those delegates.

public delegate void OnResetDelegate();
public delegate int OnSetNumberDelegate(int offset);
public delegate void OnInitializeDelegate(int index, int max);
public delegate bool OnSetAssignmentDelegate(int offset, AssignmentParam param);
public delegate AnimatorOverrideController OnSetAnimationDelegate(AnimatorOverrideController overrideController);
public delegate bool OnSetPlacementDelegate(int offset, GameObject[] dancersWork);

public interface ISpecializer
{
	/// <summary>Clears what the last formation set.</summary>
	void OnReset();
}

public interface ISpecializerSetNumber : ISpecializer
{
	/// <summary>The number of dancers for formation slot offset (offset % 6), or 0 for the default.</summary>
	int OnSetNumber(int offset);
}

public interface ISpecializerInitialize : ISpecializer
{
	/// <summary>Called on each placed dancer: its index and the group's size.</summary>
	void OnInitialize(int index, int max);
}

public interface ISpecializerSetAssignment : ISpecializer
{
	/// <summary>Fills param.mDancers in place; true when it chose the dancers.</summary>
	bool OnSetAssignment(int offset, AssignmentParam param);
}

public interface ISpecializerSetAnimation : ISpecializer
{
	/// <summary>A controller to use instead of the shared one, or null to keep it.</summary>
	AnimatorOverrideController OnSetAnimation(AnimatorOverrideController overrideController);
}

public interface ISpecializerSetPlacement : ISpecializer
{
	/// <summary>Places the dancers; true when it placed them.</summary>
	bool OnSetPlacement(int offset, GameObject[] dancersWork);
}

public interface ISpecializerController
{
	OnResetDelegate OnReset { get; }
	OnSetNumberDelegate OnSetNumber { get; }
	OnInitializeDelegate OnInitialize { get; }
	OnSetAssignmentDelegate OnSetAssignment { get; }
	OnSetAnimationDelegate OnSetAnimation { get; }
	OnSetPlacementDelegate OnSetPlacement { get; }
	void Attach();
}
