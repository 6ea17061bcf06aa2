/*
 * Tap recognizer with no extra state of its own, so its Reset has nothing to clear.
 */
using UnityEngine;

/// <summary>
/// タップの認識クラス
/// </summary>
[System.Serializable]
public class TapSingleRecognizer : TouchRecognizerBase {
    protected override void Reset()
    {
    }
}
