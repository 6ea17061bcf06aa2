using UnityEngine;

/// <summary>
/// Attaching this script to a camera and specifying top-left and bottom-right screen rectangles
/// will make the camera automatically position and resize itself to be within the specified bounds.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 ul = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

                // Viewport rects are normalized with the origin at the bottom left, so the
                // bottom-right marker supplies the lower edge and the height is ul.y minus br.y.
                Rect rect = new Rect(ul.x / Screen.width, br.y / Screen.height,
                    (br.x - ul.x) / Screen.width, (ul.y - br.y) / Screen.height);

                // Size follows the covered share of screen height, e.g. fullSize 1 over half the
                // screen gives 0.5.
                float size = fullSize * rect.height;

                if (rect != mCam.rect) mCam.rect = rect;
                if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
            else
            {
                // A hidden top-left marker switches the camera off.
                mCam.enabled = false;
            }
        }
    }
}
