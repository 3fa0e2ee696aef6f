/*
 * Fills the popup list on the same object with the names of the loaded language assets, and writes
 * the picked name back as the current language.
 */
using UnityEngine;

[RequireComponent(typeof(UIPopupList))]
public class UILanguageList : MonoBehaviour
{
	UIPopupList mList;

	void Start()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();
		// Selection messages are sent to OnLanguageSelection on this object.
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList()
	{
		// Without localization or languages, the list keeps its existing items; null assets are
		// skipped.
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				if (asset != null) mList.items.Add(asset.name);
			}

			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection(string language)
	{
		if (Localization.instance != null)
			Localization.instance.currentLanguage = language;
	}
}
