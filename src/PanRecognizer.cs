/*
 * Holds pan state; on reset, an active pan sends "End" to the camera sequencer before the flag
 * clears.
 */
using UnityEngine;

/// <summary>
/// パン（スワイプ）ジェスチャーの認識クラス
/// </summary>
[System.Serializable]
public class PanRecognizer : TouchRecognizerBase {
    public bool isPan;
    public float distance = 1.0f;

    protected override void Reset()
    {
        if (this.isPan)
        {
            manager.cameraSequencer.SafeSendMessage("Pan", "End");
        }
        this.isPan = false;
    }
}
