/*
 * Holds long-press state; on reset, an active long press sends "End" to the dancers before the
 * flag clears.
 */
using UnityEngine;

/// <summary>
/// 長押しジェスチャーの認識クラス
/// </summary>
[System.Serializable]
public class LongPressRecognizer : TouchRecognizerBase {
    public bool isLongPress;
    public float during = 0.3f;

    protected override void Reset()
    {
        if (this.isLongPress)
        {
            manager.dancers.SafeSendMessage("LongPress", "End");
        }
        this.isLongPress = false;
    }
}
