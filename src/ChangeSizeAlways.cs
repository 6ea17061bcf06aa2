/*
 * For offsets in targets, scales the dancers and lays the group out with a per-offset origin and
 * spacing. Offsets 0, 2 and 4 get a triangle of growing rows, and offsets 1, 3 and 5 get a
 * side-by-side pair. No roll is involved; OnSetNumber only sets isApply and returns 0.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeSizeAlways : MonoBehaviour, ISpecializer, ISpecializerInitialize, ISpecializerSetNumber, ISpecializerSetPlacement {
    public int[] targets;
    public float[] size;
    public Vector3[] origin;
    public Vector2[] space;
    [HideInInspector]
    public bool isApply;

    // ISpecializer
    public void OnReset() {
        isApply = false;
    }

    // ISpecializerSetNumber
    public int OnSetNumber(int offset) {
        isApply = false;
        if (targets != null && System.Array.IndexOf(targets, offset) >= 0) {
            isApply = true;
        }
        return 0;
    }

    // ISpecializerInitialize
    public void OnInitialize(int index, int max) {
        if (!isApply)
            return;
        var appearance = GetComponent<Appearance>();
        // The size entry is chosen by the formation's shared offset modulo
        // NumberOfSpecialFormation, not by an argument. An index past the end of size leaves the
        // scale untouched.
        var overrideOffset = Formation.sharedInstance.offset % Formation.NumberOfSpecialFormation;
        if (appearance == null || overrideOffset >= size.Length)
            return;
        appearance.actualScale = Vector3.one * size[overrideOffset];
    }

    // ISpecializerSetPlacement
    public bool OnSetPlacement(int offset, GameObject[] dancersWork) {
        if (!isApply)
            return false;

        // An offset with no origin or space entry reports false, just as when isApply is unset.
        if (offset >= origin.Length || offset >= space.Length)
            return false;

        Vector3 p = origin[offset];
        switch (offset) {
            case 0:
            case 2:
            case 4: {
                    int numOfColumn = 1;
                    int numInRow = 0;
                    for (int i = 0; i < dancersWork.Length; i++) {
                        dancersWork[i].transform.position = p;
                        p.x += space[offset].x;
                        numInRow ++;
                        if (numInRow >= numOfColumn) {
                            // Rows grow by one and step back by space[offset].y·√3/2. Each row
                            // starts half a column further left, and origin[offset] is then added.
                            p.z = space[offset].y * Mathf.Sqrt(3.0f) * 0.5f * numOfColumn;
                            p.x = (-space[offset].x * 0.5f) * numOfColumn;
                            p.y = 0.0f;
                            p += origin[offset];
                            numOfColumn++;
                            numInRow = 0;
                        }
                    }
                }
                break;
            case 1:
            case 3:
            case 5: {
                    p.x = -space[offset].x * 0.5f;
                    // Only the first two slots are positioned.
                    for (int i = 0; i < 2; i++) {
                        dancersWork[i].transform.position = p;
                        p.x += space[offset].x;
                    }
                }
                break;
        }
        return true;
    }
}
