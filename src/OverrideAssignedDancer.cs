/*
 * The public OnSetAssignment forwards to the subclass's OverrideAssignment and returns its result
 * as is.
 */
using UnityEngine;

public abstract class OverrideAssignedDancer : MonoBehaviour {
    protected abstract bool OverrideAssignment(int offset, int index,  AssignmentParam param);
    public bool OnSetAssignment(int offset, int index, AssignmentParam param) {
        return OverrideAssignment(offset, index, param);
    }
}
