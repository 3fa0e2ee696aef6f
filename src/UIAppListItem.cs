/*
 * List entry advertising another app. open shows it only when its language matches the current one
 * (or is unset) and a market URL exists, then fills the label from Strings. Purchase state is kept
 * in SaveData.app at saveIndex, where -1 means it is not tracked.
 */
using UnityEngine;

[UnityEngine.RequireComponent(typeof(UIButton))]
public class UIAppListItem : MonoBehaviour {
	
	public UIButton button;
	public UILabel  label;
	public int saveIndex = -1;
	public string language;
	public string textID;
	public string bundleID;
	public string marketURLAndroid;
	public string marketURLiPhone;
	public string marketURL
	{
		get
		{
			// The Android URL is always returned, so an empty marketURLAndroid hides the item in
			// open.
			return marketURLAndroid;
		}
	}

	public void open()
	{
		gameObject.SetActive(true);
		
		if (string.IsNullOrEmpty(language) == false && Strings.languageCode != language)
		{
			gameObject.SetActive(false);
		}

		if (string.IsNullOrEmpty(marketURL)) // missing assignment of marketURL means this should be hidden
		{
			gameObject.SetActive(false);
		}

		label.text = Strings.getByName(textID);
	}
	
	public void updateColor()
	{
		if( isPurchased() )
		{
			// Purchased items are greyed by making their normal color the disabled color.
			button.defaultColor = button.disabledColor;
			button.UpdateColor(true , true);
		}
	}
	
	public void saveData(string downloadBundleID)
	{
		// The item is marked as downloaded only when the bundle id matches and it has a save slot.
		if( downloadBundleID == bundleID && saveIndex > -1 )
		{
			SaveData.app[saveIndex] = true;

		}
	}
	
	public bool isPurchased()
	{
		if( saveIndex > -1 )
		{
			return SaveData.app[saveIndex];
		}
		
		return false;
	}
}
