// Stand-in for NGUI 2.x (Tasharen Entertainment's UI kit): the widget members the game calls.
// State only, no drawing: widgets keep their text, colour and values; controls send their
// messages by name through SendMessage as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public virtual Material material { get; set; }
	public virtual Texture mainTexture { get; set; }

	/// <summary>
	/// Does nothing here; NGUI's widgets round their position and, for sprites, textures and
	/// labels, set their scale to match the source's pixel size.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}

	public virtual void Update()
	{
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UITexture : UIWidget
{
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}

public class UISprite : UIWidget
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UIPanel : MonoBehaviour
{
}

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor { get; set; } = Color.white;
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;
	bool mEnabled = true;

	// NGUI switches the collider; clicks should reach only an enabled button.
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			if (mEnabled != value)
			{
				mEnabled = value;
				UpdateColor(value, false);
			}
		}
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		UIWidget widget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (widget != null) widget.color = shouldBeEnabled ? defaultColor : disabledColor;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	/// <summary>
	/// Only the click trigger exists here; NGUI's UIButtonMessage can also fire on press, release,
	/// hover or double-click and can send to the target's children.
	/// </summary>
	public void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
		{
			if (target == null) target = gameObject;
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val < 0.001f) val = 0f;
			if (mValue != val)
			{
				mValue = val;
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem != value)
			{
				mSelectedItem = value;
				if (mSelectedItem != null && eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

public class UIInput : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public bool selected { get; set; }
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// Typed characters as NGUI's UICamera delivers them: backspace deletes, return submits.
	public void OnInput(string input)
	{
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (mText.Length > 0) mText = mText.Substring(0, mText.Length - 1);
			}
			else if (c == '\r' || c == '\n')
			{
				if (eventReceiver == null) eventReceiver = gameObject;
				eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
				selected = false;
				return;
			}
			else mText += c;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int x = 0;
		int y = 0;
		for (int i = 0; i < transform.GetChildCount(); ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

// Scrolling needs the drawn bounds of the content; with nothing drawn there is nothing to move.
public class UIDraggablePanel : MonoBehaviour
{
	public Vector2 relativePositionOnReset = Vector2.zero;

	public void ResetPosition()
	{
	}
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int maxEntries = 50;
	List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > maxEntries) mParagraphs.RemoveAt(0);
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}

	public void Clear()
	{
		mParagraphs.Clear();
		if (textLabel != null) textLabel.text = "";
	}
}

public class UITweener : MonoBehaviour
{
}

public class TweenColor : UITweener
{
	Color mColor = Color.white;

	// As NGUI: the colour of the widget on the same object.
	public Color color
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : mColor;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null) widget.color = value;
			mColor = value;
		}
	}
}

public class Localization : MonoBehaviour
{
	static Localization mInstance;
	public TextAsset[] languages;
	/// <summary>
	/// A plain property here: setting it loads nothing, while NGUI's setter reads the matching
	/// TextAsset from languages and saves the choice in PlayerPrefs.
	/// </summary>
	public string currentLanguage { get; set; }

	public static Localization instance
	{
		get
		{
			if (mInstance == null) new GameObject("_Localization").AddComponent<Localization>();
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}
}
