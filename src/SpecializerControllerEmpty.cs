using UnityEngine;

/// <summary>
/// Lazily built shared controller whose delegates do nothing and return 0, false or null. Attach is
/// empty, so these defaults never change once they are set.
/// </summary>
public class SpecializerControllerEmpty : ISpecializerController
{
    /// <summary>
    /// The field is public and writable; the getter builds a new controller only while it is null.
    /// </summary>
    public static SpecializerControllerEmpty instance;
    public static SpecializerControllerEmpty sharedInstance
    {
        get
        {
            if (instance == null)
            {
                // The private setters can be assigned here because the getter belongs to the same
                // class.
                instance = new SpecializerControllerEmpty();
                instance.OnReset = () => { };
                instance.OnSetNumber = (int offset) => { return 0; };
                instance.OnInitialize = (int index, int max) => { };
                instance.OnSetAssignment = (int offset, AssignmentParam param) => { return false; };
                instance.OnSetAnimation = (AnimatorOverrideController overrideController) => { return null; };
                instance.OnSetPlacement = (int offset, GameObject[] dancersWork) => { return false; };
            }
            return instance;
        }
    }

    public OnResetDelegate OnReset { get; private set; }
    public OnSetNumberDelegate OnSetNumber { get; private set; }
    public OnInitializeDelegate OnInitialize { get; private set; }
    public OnSetAssignmentDelegate OnSetAssignment { get; private set; }
    public OnSetAnimationDelegate OnSetAnimation { get; private set; }
    public OnSetPlacementDelegate OnSetPlacement { get; private set; }

    public void Attach()
    {
    }
}
