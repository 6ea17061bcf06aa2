/*
 * Rewrites slots in the shared dancer array when a Kami prefab sits in a side slot. It changes
 * nothing when the main key is KamiNari0000, and every path returns true.
 */
using UnityEngine;

public class OverrideAssignedKamiNari : OverrideAssignedDancer {
    protected override bool OverrideAssignment(int offset, int index, AssignmentParam param) {
        // カミナリ
        if (param.mainKey == "KamiNari0000") {
            if (index == 0) {
            }
            return true;
        }

        if (offset == 3 && param.mDancers.Length > 1) {
            var mainKichou = param.mDancers[1] as UnityEngine.GameObject;
            if (!mainKichou.name.StartsWith("prefab_Kami"))
                return true;
            // On offset 3, a Kami prefab in slot 1 is replaced by a dancer drawn from
            // remainderList, or by slot 0's dancer when none is returned.
            var remainder = Formation.DrawDancer(param.remainderList) as UnityEngine.GameObject;
            if (remainder == null)
                remainder = param.mDancers[0] as UnityEngine.GameObject;
            param.mDancers[1] = remainder;
        } else if (offset == 4 || offset == 5) {
            if (param.mDancers.Length > 2) {
                var subKichou0 = param.mDancers[1] as UnityEngine.GameObject;
                var subKichou1 = param.mDancers[2] as UnityEngine.GameObject;
                if (!subKichou0.name.StartsWith("prefab_Kami") &&
                    !subKichou1.name.StartsWith("prefab_Kami"))
                    return true;
                // Slots 1 and 2 take the two KamiNari0000 entries from the table. A missing key
                // reads as null and falls back to slot 0's dancer.
                var dancer = param.dancersHash["KamiNari0000"] as GameObject;
                if (dancer == null)
                    dancer = param.mDancers[0] as GameObject;
                param.mDancers[1] = dancer;
                dancer = param.dancersHash["KamiNari0000-Nari"] as GameObject;
                if (dancer == null)
                    dancer = param.mDancers[0] as GameObject;
                param.mDancers[2] = dancer;
            }
        }
        return true;

    }
}
