/*
 * The public OnModify forwards to the subclass's Modify and returns its result unchanged.
 */
using UnityEngine;

public abstract class ModifyComponent : MonoBehaviour {
    protected abstract bool Modify(int offset, int index, AssignmentParam param);
    public bool OnModify(int offset, int index, AssignmentParam param) {
        return Modify(offset, index, param);
    }

}
