/*
 * Popup that fills its label with the invitation reward text, passing 15 and the ship3 string as
 * format arguments.
 */
using UnityEngine;

public class UIInvitationEvent : UI {

	public UILabel label;

	public override void open () {
		base.open ();
		label.text = string.Format(Strings.s.invitation_reward_final, 15, Strings.s.ship3);

	}
	
	public void OnBtnClose()
	{
		close();
	}
}
