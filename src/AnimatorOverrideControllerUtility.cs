using UnityEngine;

public static class AnimatorOverrideControllerUtility
{
	/// <summary>
	/// Create clone AnimatorOverrideController.
	/// </summary>
	public static AnimatorOverrideController CreateClone(this AnimatorOverrideController controller, bool addCloneName = false)
	{
		// The clone shares the source's base controller and override clip pairs. Only the name
		// differs when addCloneName is set.
		AnimatorOverrideController clone = new AnimatorOverrideController();
		// Set animator controller to the same base as the original.
		// This will copy animations transitions and lots of stuff for us.
		clone.runtimeAnimatorController = controller.runtimeAnimatorController;

		// This is a list of overrides, so you have A => B for example. 
		// clip starts as the list of overrides in the old controller.
		clone.clips = controller.clips;
		if(addCloneName){
			// "(Clone)" matches the suffix Instantiate gives copied objects.
			clone.name = controller.name + "(Clone)";
		} else {
			clone.name = controller.name;
		}
		return clone;
	}
}
