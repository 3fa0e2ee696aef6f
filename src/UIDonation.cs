/*
 * Shows received donations from JSON. show unwraps an optional "msgs" field, clones the hidden
 * template row once per entry, fills each row from a Facebook user lookup, and adds 100 per entry
 * to the total shown as "$" plus the number. It returns false and hides the window if an entry has
 * no from_id. OK runs the stored callback and then closes.
 */
using UnityEngine;

using JsonFx.Json;

public class UIDonation : UI {
	public	UIDonationListItem	_listItem;
	public	UIGrid				_listRoot;
	public	UIButton			_btnOK;

	public UILabel				_label;
	
	public delegate	void	CB_Close();
	
	CB_Close	_cb;
	int			_cntCloseWindow	= 0;
	
	public int donation;
	public bool show(JSONObject json , CB_Close cb)
	{
        if (json.HasField("msgs"))
        {
            json = json.GetField("msgs");
        }

		open();
		_listItem.gameObject.SetActiveRecursively(false);
		donation = 0;

        // Every entry adds 100, even when no user is found; such a row is still cloned but keeps
        // the template text. For example, 3 entries show "$300".
        foreach( JSONObject item in json.list )
		{
            donation += 100;

			GameObject go		= (GameObject)Instantiate(_listItem.gameObject);
			go.SetActiveRecursively(true);
			go.transform.parent	= _listRoot.transform;		
			go.transform.localPosition	= _listItem.transform.localPosition;
			go.transform.localScale		= _listItem.transform.localScale;
			
			UIDonationListItem row = go.GetComponent<UIDonationListItem>();

            if (item.HasField("from_id"))
            {
                string accountID = item.GetField("from_id").str;
                UserInfo info = MyFBManager.findUserInfoByAccountID(accountID);

                if (info != null)
                {
                    row.init(info);
                }
            }
            else
            {
                // An entry without from_id hides the window and returns before the total label and
                // _cb are set.
                gameObject.SetActiveRecursively(false);
                
                return false;
            }
            
		}
        // Asks the grid to lay out the newly added rows.
        _listRoot.repositionNow = true;


        _label.text = "$" + donation;


		_cntCloseWindow	= 0;
		
		_cb		= cb;
		
		Sounds.s.playEffect(Sounds.s.ALRAM);

		return true;
	}
	
	void	OnBtnOK()
	{
		OnCloseWindow();
	}
	
	void OnCloseWindow()
	{
		// The callback may be null, in which case the window just closes.
		if( _cb != null )
		{
			_cb.Invoke();
		}
		
		close();
	}
}
