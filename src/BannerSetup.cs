/*
 * Shows or hides a bottom banner by activating its widget and moving the bottom anchors of the
 * menu and the optional user widget up by the banner height, or back to zero. SetBanner without an
 * argument takes the choice from the build parameters.
 */
using UnityEngine;

public class BannerSetup : MonoBehaviour
{

    public  UIWidget menuWidget, bannerWidget, userWidget;
    public  UIRoot uiRoot;
        
    // Use this for initialization    
    void Awake ()
    {
        menuWidget.gameObject.SetActive(true);
    }

    void ShowBanner()
    {        
        // The width term uses integer division before Mathf.Min. At manual height 720 on a
        // 1280x720 screen: min(720, 1280) * 0.16 = 115.2, which is cut to 115. On a 720x1280
        // screen: 720 * 720 / 1280 = 405, and 405 * 0.16 = 64.8, which gives 64.
        int bannerSize = ((int)(Mathf.Min(uiRoot.manualHeight, uiRoot.manualHeight * Screen.width / Screen.height) * (16.0f / 100.0f)));
        bannerWidget.gameObject.SetActive(true);
        
        //reduce menu height
        menuWidget.bottomAnchor.absolute = bannerSize;        

        //reduce user data label height
        if (userWidget) userWidget.bottomAnchor.absolute = bannerSize;

        bannerWidget.topAnchor.absolute = bannerSize;
    }
    void HideBanner()
    {                
        //increase menu height
        menuWidget.bottomAnchor.absolute = 0;        

        //increase user data label height
        if (userWidget) userWidget.bottomAnchor.absolute = 0;

        bannerWidget.topAnchor.absolute = 0;
        bannerWidget.gameObject.SetActive(false);
    }    
    public	 void SetBanner()
    {
        SetBanner(AMConfigsParser.AMBuildParamsInside.hasBanner);
    }
    
    public	 void SetBanner(bool value)
	{
        if (value)
        {
            ShowBanner();
        }
        else
        {
            HideBanner();
        }        
    }
}
