/*
 * Sets boost and valueMax on each dancer's SADanceBaseModifier. For main key KamiNari0000, on
 * index 0 every dancer gets 1.5 and 1.2. On offsets 4 and 5 with more than two dancers, only those
 * named prefab_Kami or prefab_Nari get 2 and 2. Every path returns true.
 */
using UnityEngine;

public class ModifyComponentKamiNari : ModifyComponent {

    private void ChangeDanceSpeed(GameObject go, float boost, float max) {
        // Null entries and objects without the modifier are skipped.
        if (go == null)
            return;
        var dance = go.GetComponent<SADanceBaseModifier>();
        if (dance == null)
            return;
        dance.boost = boost;
        dance.valueMax = max;
    }

    protected override bool Modify(int offset, int index, AssignmentParam param) {
        // カミナリ
        if (param.mainKey == "KamiNari0000") {
            if (index == 0) {
                foreach (var mDancer in param.mDancers)
                    ChangeDanceSpeed(mDancer as GameObject, 1.5f, 1.2f);
            }
            return true;
        }

        if (offset == 3 && param.mDancers.Length > 1) {
        } else if (offset == 4 || offset == 5) {
            if (param.mDancers.Length > 2) {
                foreach (var mDancer in param.mDancers) {
                    var go = mDancer as GameObject;
                    if (go == null)
                        continue;
                    if (!go.name.StartsWith("prefab_Kami") && !go.name.StartsWith("prefab_Nari"))
                        continue;
                    ChangeDanceSpeed(go, 2f, 2f);
                }
            }
        }
        return true;

    }
}
