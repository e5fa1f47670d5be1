/*
 * Shows a startup banner that counts down and then plays an interstitial ad, unless the banner was
 * already shown this session, the item INAPP_ID is bought, or Show is off. Start waits for
 * Localizator, then TimerMinus updates text1 every 1.3 seconds. Pressing buy pauses the countdown
 * and calls the store: success hides the banner and disables banner ads, while a failure or a
 * dismissed no-network notice resumes the countdown. The static SHOWN flag and the
 * DontDestroyOnLoad singleton keep the banner from reappearing on later scene loads.
 */
using UnityEngine;
using System.Collections;

public class BannerController : MonoBehaviour
{

    public static BannerController Instance;

    [Header("Show banner at startup?")]
    public bool Show;
    private bool preLoad;

    [Header("Panel Objects")]
    public GameObject localInterface;

    public GameObject bannerPanel;
    public UITexture button;
    public Camera camera;
    public GameObject spinner;

    public GameObject text1;
    public GameObject text2;
    public GameObject noNet;
    public GameObject blackScreen;

    public string INAPP_ID;

    public static bool SHOWN;

    bool isPaused;
    bool isCommerc;

    bool disconnect;

    void Awake()
    {
        // A later copy destroys itself, so only the first instance survives and persists across
        // scene loads.
        if (Instance)
            Destroy(this.gameObject);

        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }



    void Start()
    {

        // Unless SHOWN is already true, this calls the store manager, so DDDStoreManager.Instance
        // must be set and must know INAPP_ID even when Show is off.
        if (SHOWN || DDDStoreManager.Instance.FindItemByID(INAPP_ID).bought || !Show)
        {
            if (localInterface != null)
            {
                localInterface.SetActive(true);
            }

            bannerPanel.SetActive(false);
        }
        else
        {
            bannerPanel.SetActive(true);
            if (localInterface != null)
            {
                localInterface.SetActive(false);
            }

            CustomCode.CustomResourcesManager.EndInit += PodpisVideo;

            StartCoroutine(LocalizatorProv());
        }

        isPaused = false;
    }

    void PodpisVideo()
    {

    }

    void VizovVideo()
    {
        isCommerc = true;
        AMEvents.Ad.Interstitial.Show();
        closeBannerPanel();
        StopCoroutine(TimerMinus());
    }

    IEnumerator LocalizatorProv()
    {
        do
        {
            yield return new WaitForSeconds(0.1f);
        }
        while (!Localizator.isInited);

        StopCoroutine(LocalizatorProv());

        StartCoroutine(TimerMinus());
    }

    IEnumerator TimerMinus()
    {
        do
        {
            text1.GetComponent<LocalizedUILabel>().text = "" + string.Format(Localizator.GetString("watchvideo"), timeAll);
            timeAll--;
            yield return new WaitForSeconds(1.3f);
        }
        while (timeAll >= 0 && !isPaused);

        // Starting from 10, the label shows 10 down to 0 and leaves timeAll at -1, so the ad plays
        // when the countdown runs out but not when a pause ends the loop with time left.
        if (timeAll <= 0)
        {
            VizovVideo();
        }
    }

    /// <summary>
    /// This is never reset, so a resumed countdown continues from the remaining value instead of
    /// restarting at 10.
    /// </summary>
    float timeAll = 10;

    void OnEnable()
    {
        AMEvents.Ad.Interstitial.Closed += VideoEnd;

    }

    void OnDisable()
    {
        AMEvents.Ad.Interstitial.Closed -= VideoEnd;
    }

    void VideoEnd()
    {
        // A closed ad advances to the next level only while the loading scene is active.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "loading")
            CustomLevelLoader.Instance.Load();
    }

    void FixedUpdate()
    {
    }

    void closeBannerPanel()
    {
        SHOWN = true;
        bannerPanel.SetActive(false);

        if (localInterface != null)
        {
            localInterface.SetActive(true);
        }
    }

    void showNetFail()
    {
        noNet.SetActive(true);
        noNet.GetComponent<TweenScale>().ResetToBeginning();
        noNet.GetComponent<TweenScale>().PlayForward();

        blackScreen.SetActive(true);
        blackScreen.GetComponent<TweenAlpha>().ResetToBeginning();
        blackScreen.GetComponent<TweenAlpha>().PlayForward();

    }

    public void closeNetFail()
    {
        noNet.SetActive(false);
        blackScreen.SetActive(false);

        // Once VizovVideo has set isCommerc, the ad is shown and the banner closed; otherwise the
        // paused countdown restarts.
        if (isCommerc)
        {
            AMEvents.Ad.Interstitial.Show();
            closeBannerPanel();
        }
        else
        {
            isPaused = false;
            StartCoroutine(TimerMinus());
        }
    }


    public void PressButton()
    {
        button.color = Color.gray;
    }

    public void ReleaseButton()
    {
        button.color = Color.white;
    }

    public void BuyFail(DDDItemBase item)
    {
        if (isCommerc)
        {
            AMEvents.Ad.Interstitial.Show();
            closeBannerPanel();
        }
        else
        {
            isPaused = false;
            StartCoroutine(TimerMinus());
        }
    }

    public void BuyINAPPCombo2(DDDItemBase item)
    {
        AMEvents.Ad.Banner.DisableAd();

        if (localInterface != null)
        {
            localInterface.SetActive(true);
        }
        bannerPanel.SetActive(false);

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "loading")
            CustomLevelLoader.Instance.Load();
    }
    public void BuyINAPPItemsCombo2()
    {
        // Pausing makes TimerMinus exit after its current wait; BuyFail or closeNetFail clear the
        // flag and restart it.
        isPaused = true;

        if (!DDDStoreManager.Instance.FindItemByID(INAPP_ID).bought)
        {
            if (DDDStoreManager.Instance.inited)
            {
                DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.FindItemByID(INAPP_ID), BuyINAPPCombo2, BuyFail);
            }
            else
            {
                showNetFail();
            }
        }
    }
}
