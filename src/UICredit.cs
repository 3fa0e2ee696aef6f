/*
 * Credits panel that swaps places with whatever panel opened it: open remembers and hides the
 * caller, and OnBtnClose shows it again, so open must run first.
 */
using UnityEngine;

public class UICredit : MonoBehaviour 
{
	GameObject parent;
	
	public void open( GameObject parent )
	{
		this.parent = parent;
		gameObject.SetActive(true);
		parent.SetActive(false);

		MyAdManager.s.hideBanner();
	}
	
	public void OnBtnClose()
	{
		parent.SetActive(true);
		gameObject.SetActive(false);
	}
}
