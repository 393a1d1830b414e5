// Stand-in for the NGUI widget library: widgets, buttons, toggles, progress bars, inputs, grids, localization and
// the UIRoot/UICamera/NGUITools helpers the game's panels use. Nothing is drawn; state and events behave as NGUI's.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int width = 100, height = 100;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	float fill = 1f;

	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;

	public Transform cachedTransform { get { return transform; } }
}

/// <summary>A method named on a target behaviour, called by SendMessage on the target's GameObject.</summary>
[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute(object value = null)
	{
		if (target != null && !string.IsNullOrEmpty(methodName))
		{
			// NGUI calls the named method by reflection on the target component alone. Here
			// SendMessage reaches every behaviour on the target's GameObject that has a method of
			// that name.
			target.gameObject.SendMessage(methodName, value);
		}
	}

	public static void Execute(List<EventDelegate> list, object value = null)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null)
			{
				d.Execute(value);
			}
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled && (collider == null || collider.enabled))
		{
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			if (value == state)
			{
				return;
			}
			state = value;
			if (value && group != 0)
			{
				foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				{
					if (other != this && other.group == group)
					{
						other.value = false;
					}
				}
			}
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled && !(state && group != 0))
		{
			value = !state;
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	/// <summary>
	/// NGUI's bar shows its value by filling or resizing foregroundWidget. Here neither widget is
	/// ever touched, so only value and onChange change.
	/// </summary>
	public UIWidget foregroundWidget, backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float current = 1f;

	public float value
	{
		get { return current; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v != current)
			{
				current = v;
				EventDelegate.Execute(onChange, v);
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
	public string defaultText;
	public UILabel label;
	string text = "";

	public string value
	{
		get { return text; }
		set
		{
			text = value ?? "";
			if (label != null)
			{
				// NGUI's label shows defaultText while the value is empty. Here the label gets the
				// empty string, and defaultText is never read.
				label.text = text;
			}
		}
	}
}

/// <summary>Lays its active children out in cells, rows of maxPerLine (0: one row), placed by pivot.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> cells = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
		int columns = maxPerLine > 0 ? Mathf.Min(maxPerLine, cells.Count) : cells.Count;
		int rows = columns == 0 ? 0 : (cells.Count + columns - 1) / columns;
		int p = (int)pivot;
		float px = (p % 3) * 0.5f, py = 1f - (p / 3) * 0.5f;
		float fx = Mathf.Max(0, columns - 1) * cellWidth * px;
		float fy = -Mathf.Max(0, rows - 1) * cellHeight * (1f - py);
		for (int i = 0; i < cells.Count; i++)
		{
			int x = i % Mathf.Max(1, columns), y = i / Mathf.Max(1, columns);
			cells[i].localPosition = new Vector3(x * cellWidth - fx, -y * cellHeight - fy, 0f);
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	[System.NonSerialized] public OnCenterCallback onCenter;
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		if (onCenter != null)
		{
			onCenter(centeredObject);
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		Localize();
	}

	/// <summary>A label hidden while the language changed is brought up to date when shown again.</summary>
	void OnEnable()
	{
		Localize();
	}

	void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
		{
			label.text = Language.Get(key);
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public static void Broadcast(string funcName)
	{
		// NGUI sends the message only down the hierarchy under each UIRoot. This stub sends it to
		// every GameObject that FindObjectsOfType returns.
		foreach (GameObject go in FindObjectsOfType<GameObject>())
		{
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera
	{
		get
		{
			UICamera first = FindObjectsOfType<UICamera>().FirstOrDefault(c => c.enabled);
			return first == null ? null : first.GetComponent<Camera>();
		}
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
