/*
 * House advert: open picks one ADInfo at random, shows its texture in either the upper or the
 * lower slot, and a tap on the advert opens that entry's URL.
 */
using UnityEngine;

[System.Serializable]
public class ADInfo
{
	/// <summary>
	/// Image to show and the URL to open when it is tapped.
	/// </summary>
	public Texture	texture;
	public string	URL;
}

public class UICustomAD : UI 
{
	public ADInfo[]	adInfos;
	
	ADInfo	selectedAD = null;
	
	public UITexture	texture;
	public UITexture	textureUpper;

	public void open(bool bUpper)
	{
            base.open();

            // The int overload of Random.Range excludes the maximum, so any index from 0 to
            // Length-1 can be picked; adInfos must not be empty.
            selectedAD = adInfos[Random.Range(0, adInfos.Length)];
            if (bUpper)
            {
                texture.gameObject.SetActive(false);
                textureUpper.gameObject.SetActive(true);
                textureUpper.mainTexture = selectedAD.texture;
            }
            else
            {
                texture.gameObject.SetActive(true);
                textureUpper.gameObject.SetActive(false);
                texture.mainTexture = selectedAD.texture;
            }
	}
	
	void	OnBtnAD()
	{
	    // selectedAD stays null until open has run.
	    if( selectedAD != null )
	        Application.OpenURL( selectedAD.URL );
	}
}
