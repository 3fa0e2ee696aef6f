/*
 * Row that shows a donor's name and photo. Update starts a download only after the row has been
 * visible for more than 0.1 s, so rows that are never seen fetch nothing. A photo already on the
 * UserInfo is applied as soon as the row is visible. bRequestPhoto allows one request per row, and
 * bNeedPhoto lets the texture be set once.
 */
using UnityEngine;
using System.Collections;

public class UIDonationListItem : UI {
	public	UILabel			_labelName;
	public	UITexture		_texturePhoto;
	
	public UserInfo			_info;
	bool			bRequestPhoto = false;
	private bool bNeedPhoto = true;
	public MeshRenderer _renderer;
    private float visibleTime = 0.0f;

	void Update()
	{
        if (!bRequestPhoto && _info != null)
        {
            if (_info.photo == null)
            {
                if (_renderer.isVisible)
                {
                    // Time is reset whenever the row is hidden, so the 0.1 s must be continuous.
                    visibleTime += Time.deltaTime;
                    if (visibleTime > 0.1f)
                    {
                        bRequestPhoto = true;
                        StartCoroutine(OnGetPhotoRoutine());
                    }
                }
                else
                {
                    visibleTime = 0.0f;
                }
            }
            else if (_renderer.isVisible)
            {
                bRequestPhoto = true;
                updatePhoto();
            }
        }
	}
	
	IEnumerator OnGetPhotoRoutine()
	{
        WWW www = WWWCache.getWWW(_info.link_photo);
        // Only http sources are written back to the cache after a download.
        bool bHttp = www.url.StartsWith("http");

		// Wait for download to complete
		yield return www;
		
		// assign texture
		if (www.error != null)
        {
			// On error the photo stays null and bRequestPhoto stays true, so updatePhoto changes
			// nothing and no retry follows.
			UIMsgBox.show( "Error: " + www.url , UIMsgBox.TYPE.OK );
		}
		else
		{			
			_info.photo = www.texture;
			if( bHttp )
				WWWCache.save(www.bytes, _info.link_photo);
		}
        
        updatePhoto();
	}

	public void init( UserInfo info )
	{
		this._info	= info;

		updateInfo();
	}

	public void updatePhoto()
	{
		if( _info != null && bNeedPhoto && _info.photo != null  )
		{
            bNeedPhoto = false;
            _texturePhoto.mainTexture = _info.photo;
			_texturePhoto.Update();
			
			// The name label is switched on only once a photo has been applied.
			_labelName.gameObject.active = true;
		}		
	}
	
	public void updateInfo()
	{
		if( _info == null )
			return;
		
		_labelName.text = _info.name;
	}
}
