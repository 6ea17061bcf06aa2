using UnityEngine;

/// <summary>
/// UnityEngine.Componentの拡張メソッド
/// </summary>
public static class ComponentExtensions
{
    /// <summary>
    /// 自身の直下にある特定のコンポーネントを取得する(子孫は含まない)
    /// </summary>
    public static T FindComponent<T>(this Component self,string name) where T:Component
    {
        // Matches a direct child or a slash-separated path, and returns null when nothing matches.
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
    public static GameObject FindDeep(this Component self,string name ,bool includeInactive = false)
    {
        // Self is included, and the first depth-first match wins.
        var transforms = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach(var t in transforms){
            if(t.name == name){
                return t.gameObject;
            }
        }
        return null;
    }
}
