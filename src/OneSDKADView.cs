/*
 * Shows an ad through OneSDKPlugin for as long as this component lives. Start turns the
 * inspector's enum choices into the integer codes the plugin takes, initializes it with the IDs
 * and category, and then shows the ad at x, y with the preset anchors; OnDestroy closes it.
 */
using UnityEngine;
using JsonFx.Json;

public class OneSDKADView : MonoBehaviour
{
    #region Custom Variables

    public enum X { LEFT, MIDDLE, RIGHT };
    public enum Y { TOP, MIDDLE, BOTTOM };
    public enum TYPE { BANNER, INTERSTITIAL };

    public int pubID;
    public int appID;
    public float x;
    public float y;
    public X ad_X;
    public Y ad_Y;
    public TYPE type;

    int category;
    int presetX;
    int presetY;

    #endregion

    #region Execution

    void Start()
    {
        // These three conversions must run before oneSDKInit and oneSDKShow, which read category,
        // presetX and presetY.
        AD_X();
        AD_Y();
        AD_TYPE();
        OneSDKPlugin.oneSDKInit(pubID, appID, category);
        OneSDKPlugin.oneSDKShow(x, y, presetX, presetY);
   }

    void OnDestroy()
    {
        OneSDKPlugin.oneSDKClose();
   }

    #endregion

    #region Position Setting

    void AD_X()
    {
        switch(ad_X)
        {
            case X.MIDDLE: presetX = 1; break;
            case X.RIGHT: presetX = 2; break;
            default: presetX = 0; break;
        }
    }

    void AD_Y()
    {
        switch (ad_Y)
        {
            case Y.MIDDLE: presetY = 1; break;
            case Y.BOTTOM: presetY = 2; break;
            default: presetY = 0; break;
        }
    }

    void AD_TYPE()
    {
        switch (type)
        {
            case TYPE.BANNER: category = 1; break;
            // BANNER gives 1 and INTERSTITIAL gives 4; the default arm is reached only by a value
            // outside the enum.
            case TYPE.INTERSTITIAL: category = 4; break;
            default: category = 0; break;
        }
    }

    #endregion
}
