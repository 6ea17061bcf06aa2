/*
 * Builds delegates from the ISpecializer components that GameObjectUtility.GetInterfaces returns
 * for this GameObject, and clears them again on disable. Attach first installs do-nothing
 * defaults, so every delegate can be called even when no component matches. OnReset and
 * OnInitialize are multicast and reach every matching component, while the other delegates keep
 * only one. Detach sets all of them to null.
 */
using UnityEngine;

public class SpecializerController : MonoBehaviour, ISpecializerController {

    public OnResetDelegate OnReset { get; private set; }
    public OnSetNumberDelegate OnSetNumber { get; private set; }
    public OnInitializeDelegate OnInitialize { get; private set; }
    public OnSetAssignmentDelegate OnSetAssignment { get; private set; }
    public OnSetAnimationDelegate OnSetAnimation { get; private set; }
    public OnSetPlacementDelegate OnSetPlacement { get; private set; }

    void OnDisable()
    {
        // After disabling, the delegates stay null until Attach is called again.
        this.Detach();
    }

    // Use this for initialization
    void Awake()
    {
    }

    public void Attach()
    {
        // デリゲートの初期化
        OnReset = () => { };
        // The defaults return 0, false or null, which callers get when no component implements
        // that interface.
        OnSetNumber = (int offset) => { return 0; };
        OnInitialize = (int index, int max) => { }; 
        OnSetAssignment = (int offset, AssignmentParam param) => { return false; };
        OnSetAnimation = (AnimatorOverrideController overrideController) => { return null; };
        OnSetPlacement = (int offset, GameObject[] dancersWork) => { return false; };

        // 子要素にあるチェック可能なコンポーネント
        ISpecializer[] specializers = GameObjectUtility.GetInterfaces<ISpecializer>(this.gameObject);
        foreach (ISpecializer spc in specializers)
        {
            // 全チェック可能なコンポーネントでデリゲートを作る
            if (spc is ISpecializer) 
                this.OnReset += spc.OnReset;
            if (spc is ISpecializerSetNumber) 
                this.OnSetNumber = (spc as ISpecializerSetNumber).OnSetNumber;
            if (spc is ISpecializerInitialize) 
                this.OnInitialize += (spc as ISpecializerInitialize).OnInitialize;
            if (spc is ISpecializerSetAssignment)
                this.OnSetAssignment = (spc as ISpecializerSetAssignment).OnSetAssignment;
            if (spc is ISpecializerSetAnimation) 
                this.OnSetAnimation = (spc as ISpecializerSetAnimation).OnSetAnimation;
            if (spc is ISpecializerSetPlacement) 
                this.OnSetPlacement = (spc as ISpecializerSetPlacement).OnSetPlacement;
        }
    }

    // コンポーネントのデリゲートを解除する
    public void Detach()
    {
        this.OnReset = null;
        this.OnSetNumber = null;
        this.OnInitialize = null;
        this.OnSetAssignment = null;
        this.OnSetAnimation = null;
        this.OnSetPlacement = null;
    }
}
