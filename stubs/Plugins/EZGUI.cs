// Stand-in for EZ GUI and SpriteManager 2 (Above and Beyond Software): the sprite, text, panel, button and
// scroll-list components the menus and the HUD use. Nothing is drawn; each component keeps the state the
// scripts set and read, panels show and hide their GameObjects, and the scroll list holds real item clones.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Common part of Sprite and PackedSprite: size and tint. Nothing is drawn, so animations and the right-hand
/// truncation change nothing.
/// </summary>
public abstract class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void Setup(float w, float h)
	{
		SetSize(w, h);
	}

	public void PlayAnim(int index)
	{
	}

	public void PlayAnim(string name)
	{
	}

	public void TruncateRight(float pct)
	{
	}
}

/// <summary>
/// A sprite cut from a texture by pixel rectangle.
/// </summary>
public class Sprite : SpriteRoot
{
	public Vector2 lowerLeftPixel;
	public Vector2 pixelDimensions;

	public void Setup(float w, float h, Vector2 lowerLeft, Vector2 dimensions)
	{
		SetSize(w, h);
		lowerLeftPixel = lowerLeft;
		pixelDimensions = dimensions;
	}
}

/// <summary>
/// A sprite from a packed atlas, with animations played by index or name.
/// </summary>
public class PackedSprite : SpriteRoot
{
}

/// <summary>
/// A line of text.
/// </summary>
public class SpriteText : MonoBehaviour
{
	public Color color = Color.white;
	public float characterSize = 20f;

	string text = "";

	public string Text
	{
		get { return text; }
		set { text = value == null ? "" : value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}

/// <summary>
/// A panel: BringIn shows its GameObject and everything under it but the panels inside it that were dismissed on
/// their own; Dismiss hides them all.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
	bool dismissed;

	public void BringIn()
	{
		dismissed = false;
		List<GameObject> shown = new List<GameObject>();
		Collect(transform, shown);
		// Children first: the panel's own activation then enables them all at once, as SetActiveRecursively does.
		for(int i = shown.Count - 1; i >= 0; i--)
		{
			shown[i].active = true;
		}
	}

	static void Collect(Transform t, List<GameObject> shown)
	{
		shown.Add(t.gameObject);
		foreach(Transform child in t)
		{
			UIPanelBase panel = child.GetComponent<UIPanelBase>();
			if(panel == null || !panel.dismissed)
			{
				Collect(child, shown);
			}
		}
	}

	public void Dismiss()
	{
		dismissed = true;
		gameObject.SetActiveRecursively(false);
	}
}

public class UIPanel : UIPanelBase
{
}

/// <summary>
/// Shows one of its child panels at a time. As EZ GUI does at start, every child panel except the one
/// brought in by then is hidden when the manager starts; panels nested inside a child panel belong to
/// that panel and are left alone.
/// </summary>
public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION
	{
		Forwards,
		Backwards
	}

	UIPanelBase curPanel;
	List<UIPanelBase> panels;

	public UIPanelBase CurrentPanel
	{
		get { return curPanel; }
	}

	void Start()
	{
		FindPanels();
		foreach(UIPanelBase panel in panels)
		{
			if(panel != null && panel != curPanel)
			{
				panel.Dismiss();
			}
		}
	}

	void FindPanels()
	{
		if(panels != null)
		{
			return;
		}
		panels = new List<UIPanelBase>();
		CollectPanels(transform);
	}

	void CollectPanels(Transform parent)
	{
		foreach(Transform child in parent)
		{
			UIPanelBase panel = child.GetComponent<UIPanelBase>();
			if(panel != null)
			{
				panels.Add(panel);
			}
			else
			{
				CollectPanels(child);
			}
		}
	}

	public void BringIn(UIPanelBase panel, MENU_DIRECTION dir)
	{
		FindPanels();
		if(curPanel != null && curPanel != panel)
		{
			curPanel.Dismiss();
		}
		if(!panels.Contains(panel))
		{
			panels.Add(panel);
		}
		curPanel = panel;
		panel.BringIn();
	}

	public void BringInImmediate(UIPanelBase panel)
	{
		BringIn(panel, MENU_DIRECTION.Forwards);
	}

	public void Dismiss(MENU_DIRECTION dir)
	{
		if(curPanel != null)
		{
			curPanel.Dismiss();
		}
		curPanel = null;
	}

	public void DismissImmediate()
	{
		Dismiss(MENU_DIRECTION.Forwards);
	}
}

/// <summary>
/// The EZ GUI input manager's settings the scripts read and set.
/// </summary>
public class UIManager : MonoBehaviour
{
	public bool blockInput = false;
	public float dragThreshold = 8f;
}

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	CONTROL_STATE state = CONTROL_STATE.NORMAL;

	/// <summary>
	/// ACTIVE while the button is held down; the host sets it, as EZ GUI's input would.
	/// </summary>
	public CONTROL_STATE controlState
	{
		get { return state; }
		set { state = value; }
	}
}

public class UIActionBtn : UIButton
{
}

public class UIBtnChangePanel : UIButton
{
	public float width;
	public float height;

	public void Setup(float w, float h)
	{
		width = w;
		height = h;
	}
}

public class UIStateToggleBtn : MonoBehaviour
{
}

/// <summary>
/// Screen placement of a control, in screen pixels from the bottom left.
/// </summary>
public class EZScreenPlacement : MonoBehaviour
{
	public Vector3 screenPos;
}

/// <summary>
/// An item of a UIScrollList.
/// </summary>
public interface IUIListObject
{
	int Index { get; }
	GameObject gameObject { get; }
}

/// <summary>
/// Marks a GameObject as an item of a scroll list and holds its place in it.
/// </summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	int index;

	public int Index
	{
		get { return index; }
		internal set { index = value; }
	}

	GameObject IUIListObject.gameObject
	{
		get { return gameObject; }
	}
}

/// <summary>
/// A row of items, one of which is snapped (centred). AddItem makes a clone of the prefab under the
/// list; items are laid out side by side with the snapped one at the list's origin.
/// </summary>
public class UIScrollList : MonoBehaviour
{
	const float itemSpacing = 320f;

	List<UIListItemContainer> items = new List<UIListItemContainer>();
	int snapped = -1;

	public int Count
	{
		get { return items.Count; }
	}

	/// <summary>
	/// The item the list rests on, or null when the list is empty.
	/// </summary>
	public IUIListObject SnappedItem
	{
		get
		{
			if(snapped < 0 || snapped >= items.Count)
			{
				return null;
			}
			return items[snapped];
		}
	}

	public void AddItem(GameObject prefab)
	{
		GameObject clone = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		clone.transform.parent = transform;
		UIListItemContainer item = clone.GetComponent<UIListItemContainer>();
		if(item == null)
		{
			item = clone.AddComponent<UIListItemContainer>();
		}
		item.Index = items.Count;
		items.Add(item);
		if(snapped < 0)
		{
			snapped = 0;
		}
		RepositionItems();
	}

	/// <summary>
	/// Empties the list. With destroy the items are destroyed; otherwise, as in EZ GUI, they are taken
	/// out of the list and deactivated.
	/// </summary>
	public void ClearList(bool destroy)
	{
		foreach(UIListItemContainer item in items)
		{
			if(item == null)
			{
				continue;
			}
			if(destroy)
			{
				Destroy(item.gameObject);
			}
			else
			{
				item.transform.parent = null;
				item.gameObject.SetActiveRecursively(false);
			}
		}
		items.Clear();
		snapped = -1;
	}

	public void RepositionItems()
	{
		for(int i = 0; i < items.Count; i++)
		{
			if(items[i] != null)
			{
				items[i].Index = i;
				items[i].transform.localPosition = new Vector3((i - snapped) * itemSpacing, 0, 0);
			}
		}
	}

	/// <summary>
	/// Makes the item at index (kept inside the list) the snapped one. The move is made at once.
	/// </summary>
	public void ScrollToItem(int index, float scrollTime)
	{
		if(items.Count == 0)
		{
			return;
		}
		snapped = index < 0 ? 0 : (index >= items.Count ? items.Count - 1 : index);
		RepositionItems();
	}
}
