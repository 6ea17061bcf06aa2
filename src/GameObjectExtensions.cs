using System;
using UnityEngine;

/// <summary>
/// UnityEngine.GameObjectの拡張メソッド
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// 自身の直下にある特定のコンポーネントを取得する(子孫は含まない)
    /// </summary>
    public static T FindComponent<T>(this GameObject self,string name) where T:Component
    {
        // Transform.Find matches a direct child name or a slash-separated path, and returns null
        // when nothing matches.
        var target = self.transform.Find(name);
        if(target == null)
            return null;

        return target.GetComponent<T>();
    }

    /// <summary>
    /// 自身の全ての子孫の中から指定した名前のGameObjectを探す
    /// </summary>
    /// <param name="self">Self.</param>
    /// <param name="name">Name.</param>
    /// <param name="includeInactive">If set to <c>true</c> include disable objects.</param>
    public static GameObject FindDeep(this GameObject self,string name ,bool includeInactive = false)
    {
        // The results include self, so a match on self's own name returns self. The first match in
        // depth-first order wins.
        var transforms = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach(var t in transforms){
            if(t.name == name){
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 対象に設定された時、全ての子を削除する
    /// </summary>
    public static void DeleteAllChild(this GameObject self){
        foreach (Transform child in self.transform) {
            // Destroy takes effect at the end of the frame, so the children stay in the hierarchy
            // while this loop runs.
            UnityEngine.Object.Destroy (child.gameObject);
        }
    }
}
