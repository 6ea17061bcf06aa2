// Replacement for the NGUI-style UI library (not served by a registry): the widgets that the game's HUD
// reads and writes. Nothing is drawn; each widget keeps what it would show (text, sprite name, texture,
// alpha, depth, size) so that the host's "show" command can print it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}
	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public abstract float alpha { get; set; }
	/// <summary>The alpha after the parents' alpha, as the widget would be drawn.</summary>
	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (var t = transform.parent; t != null; t = t.parent) { var r = t.GetComponent<UIRect>(); if (r != null) { a *= r.alpha; break; } }
			return a;
		}
	}
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int fontSize = 16;
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset;
	public float height { get { return baseClipRegion.w; } }
	public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
	public float width { get { return baseClipRegion.z; } }
}

public class UIRoot : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f, pitch = 1f;
	void OnClick() { NGUITools.PlaySound(audioClip, volume, pitch); }
}

/// <summary>Turns a click into the buttons' callbacks; isEnabled greys it out (no clicks).</summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	[SerializeField] bool mEnabled = true;
	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { mEnabled = value; var c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
	}
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIProgressBar : UIWidget
{
	[SerializeField] float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public Movement movement = Movement.Horizontal;
	public bool disableDragIfFits;
	public UIProgressBar verticalScrollBar;
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public delegate void OnDragNotification();
	public OnDragNotification onDragFinished;
	/// <summary>A finger on the view (UIDragScrollView hands it on); letting go ends the drag.</summary>
	public void Press(bool pressed)
	{
		if (pressed) { isDragging = true; return; }
		if (!isDragging) return;
		isDragging = false;
		if (onDragFinished != null) onDragFinished();
	}
	/// <summary>Moves the content with the finger along the view's direction.</summary>
	public void Drag(Vector2 delta)
	{
		if (!isDragging) return;
		MoveRelative(movement == Movement.Horizontal ? new Vector3(delta.x, 0f, 0f) : movement == Movement.Vertical ? new Vector3(0f, delta.y, 0f) : (Vector3)delta);
	}
	/// <summary>Moves the content to where the scroll bars say (top for a new list).</summary>
	public void OnScrollBar()
	{
		var p = panel;
		if (verticalScrollBar != null && p != null) { var pos = transform.localPosition; pos.y = verticalScrollBar.value * Mathf.Max(0f, ContentHeight() - p.height); transform.localPosition = pos; }
	}
	float ContentHeight()
	{
		float h = 0f;
		foreach (var w in GetComponentsInChildren<UIWidget>()) h = Mathf.Max(h, w.height);
		return h;
	}
	public bool isDragging { get; private set; }
	public void ResetPosition() { transform.localPosition = Vector3.zero; var p = panel; if (p != null) p.clipOffset = Vector2.zero; }
	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; var p = panel; if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y); }
}

/// <summary>Lays its children out in a row (or column) of cells.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true;
	public bool sorting;
	public bool repositionNow;
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (sorting) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
	[ContextMenu("Execute")]
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (var t in GetChildList())
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		repositionNow = false;
	}
	void Update() { if (repositionNow) Reposition(); }
}

/// <summary>
/// Centres its strip on one child (the one asked for, or the one nearest the centre after a drag) by
/// moving the strip, and reports that child through onCenter.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
	GameObject mCenteredObject;
	public GameObject centeredObject { get { return mCenteredObject; } }

	void Start()
	{
		var view = GetComponentInParent<UIScrollView>();
		if (view != null) view.onDragFinished = Recenter;
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(-target.localPosition.x, p.y, p.z);
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}
	/// <summary>Centres on the child nearest the centre, where a drag of the strip left it.</summary>
	public void Recenter()
	{
		Transform best = null; float dist = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = Mathf.Abs(t.localPosition.x + transform.localPosition.x);
			if (d < dist) { dist = d; best = t; }
		}
		CenterOn(best);
	}
}

/// <summary>Hands a finger on this object (a banner, a list cell) to its scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	void OnPress(bool pressed) { if (scrollView != null && enabled) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (scrollView != null && enabled) scrollView.Drag(delta); }
}

/// <summary>The older button callback: on a click, sends functionName with this object to the target.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	void OnClick() { if (target != null && !string.IsNullOrEmpty(functionName)) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}
