// Stand-in for NGUI's widgets and containers (global namespace, as NGUI has it). Widgets keep
// their values; grids, tables, scroll views, wrap contents and centre-on-child keep their children
// in order and lay nothing out.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public class AnchorPoint { public Transform target; public float relative; public int absolute; }
	public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();
	public virtual float alpha { get; set; } = 1f;
	public void UpdateAnchors() { }
	internal override void OnCloned()
	{
		leftAnchor = new AnchorPoint(); rightAnchor = new AnchorPoint(); bottomAnchor = new AnchorPoint(); topAnchor = new AnchorPoint();
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int width = 100, height = 100, depth;
	public Pivot pivot = Pivot.Center;
	public override float alpha { get { return color.a; } set { color.a = value; } }
	public virtual void MakePixelPerfect() { }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	string _text = "";
	public int fontSize = 20, spacingX, spacingY;
	public string text { get { return _text; } set { _text = value ?? ""; } }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public Type type = Type.Simple;
	public Flip flip = Flip.Nothing;
	public float fillAmount = 1f;
	public bool invert;
}

public class UISprite : UIBasicSprite
{
	public string spriteName = "";
	public UIAtlas atlas;
	public void Update() { }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public void Update() { }
}

public class UI2DSprite : UIBasicSprite { public Sprite sprite2D; }

public class UIAtlas : MonoBehaviour { public void MarkAsChanged() { } }

public class UIPanel : UIRect
{
	public Vector2 clipOffset;
	public int depth;
	public void SetRect(float x, float y, float width, float height) { }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public float cellWidth = 200f, cellHeight = 200f;
	public void Reposition() { repositionNow = false; }
	public Transform GetChild(int index) { return index < transform.childCount ? transform.GetChild(index) : null; }
	public List<Transform> GetChildList()
	{
		List<Transform> l = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) l.Add(transform.GetChild(i));
		return l;
	}
}

public class UITable : UIGrid { }

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
	public OnInitializeItem onInitializeItem;
	public int itemSize = 100;

	void Start() { WrapContent(); }
	/// <summary>Asks the owner to fill each child in order, as NGUI does when the content first shows.</summary>
	public void WrapContent()
	{
		if (onInitializeItem == null) return;
		// Both indices are the child's place among the children; in NGUI the real index follows
		// how far the content has scrolled.
		for (int i = 0; i < transform.childCount; i++) onInitializeItem(transform.GetChild(i).gameObject, i, i);
	}
	public void SortBasedOnScrollMovement() { WrapContent(); }
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
	public GameObject centeredObject;
	public void CenterOn(Transform target)
	{
		centeredObject = target == null ? null : target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}
	/// <summary>
	/// Centres the first child, whereas NGUI's Recenter centres the child nearest the panel's
	/// centre.
	/// </summary>
	public void Recenter() { if (transform.childCount > 0) CenterOn(transform.GetChild(0)); }
}

/// <summary>A tapped item is centred by the UICenterOnChild of its parent.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = transform.parent == null ? null : transform.parent.gameObject.Peek(typeof(UICenterOnChild)) as UICenterOnChild;
		if (center != null) center.CenterOn(transform);
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	public void Reset() { }
	public void Play() { }
	public void Pause() { }
}

public class UIPopupList : MonoBehaviour
{
	public string value;
	public List<string> items = new List<string>();
}

public static class UITooltip
{
	public static string text;
	public static void ShowText(string t) { text = t; }
}
