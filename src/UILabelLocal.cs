/*
 * Localizes a UILabel by using its GameObject's name as the text key. Start fills it once
 * resources are ready, and setTextID renames the object and then refreshes the label.
 */
using UnityEngine;


[AddComponentMenu("Dradadex/UILabelLocal #&z")]
[RequireComponent(typeof(UILabel))]
public class UILabelLocal : MonoBehaviour {
	internal UILabel label;
	
	void Start () {
		if( ResourceManager.IsReady() )
		{
			updateUILabelLocal();
		}
	}

	public void updateUILabelLocal() {
		string textID = gameObject.name;
		string localized = Strings.getByName( textID );
		if( label == null ) {
			label = GetComponent<UILabel> ();
		}
		label.text = localized==null ? "no textID" : localized;
	}
	
	public void setTextID(string textID)
	{
		gameObject.name = textID;
		updateUILabelLocal ();
	}
}
