/*
 * Info panel that shows, on open, the last-modified and expiry dates held by the message box, and
 * offers close, homepage and like buttons.
 */
using UnityEngine;
using System;

public class UIGameInfo : UI
{
	public UIButton _bntEffectON;

	public UILabel _labelModified;
	public UILabel _labelExpire;

	public override void open ()
	{
		base.open ();

		// Both dates are stored as whole days since DateTime(0), the same unit UIMsgBox.isExpired
		// compares against, so AddDays turns them back into calendar dates.
		_labelModified.text = "Last modified: " + new DateTime(0).AddDays(UIMsgBox.s.modifiedTicksDate).ToShortDateString();
		_labelExpire.text = "Expires: " + new DateTime(0).AddDays(UIMsgBox.s.expireTicksDate).ToShortDateString();
	}


	public void OnBtnClose()
	{
		close();
	}

	public void OnBtnNortato()
	{
		Application.OpenURL("http://www.studio.example");
	}

	public void OnBtnFacebookLike()
	{
		MyFBManager.request_Like();
	}
}
