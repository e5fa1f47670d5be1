/*
 * Runs a purchase screen for removing ads. Each store action first checks whether DDDStoreManager
 * is initialized. If it is not, a tweened no-connection popup appears over a dimmed background;
 * otherwise the item is bought or restored and an analytics click is logged. A successful purchase
 * or restore hides the banner and raises the static purchaseCompletedEvent, and a failed purchase
 * shows an interstitial. NoADS is subscribed to the ad cross click while the component is enabled.
 * DisabledExcessButtons must be called with false before true, because only the false call fills
 * the arrays that the true call reactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class PurchaseCompletedEvent : UnityEvent { }

public class BHInAppStoreManager : MonoBehaviour
{
    public static PurchaseCompletedEvent purchaseCompletedEvent = new PurchaseCompletedEvent();
    /// <summary>
    /// Only the first component to wake is stored here; later ones leave it unchanged.
    /// </summary>
    public static BHInAppStoreManager Instance;
    public GameObject noConnect;
    public GameObject blackScreen;
    public UnityEngine.UI.Button Exit, Cross;
    
    /// <summary>
    /// Set on the first Back, so the interstitial shows at most once per component.
    /// </summary>
    bool inited;
    public bool fakeInitedStore;
    public string InAppId;
    public GameObject removeAdsButton;

    private void OnEnable()
    {
        AMEvents.Ad.EnableCross(false);
        AMEvents.Ad.CrossClicked += NoADS;
    }
    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        // When ads are already disabled, DisableAd runs again so the banner stays off on this
        // screen.
        if (AMEvents.Ad.Banner.IsAdDisabled() == false)
        {
            AMEvents.Ad.EnableCross(false);
        }
        else
        {
            AMEvents.Ad.Banner.DisableAd();
        }
    }
    private void Start()
    {

    }

    void Update()
    {
        
    }
    public void NoADS()
	{
        if (DDDStoreManager.Instance.inited == false)
        {
            showNetFail();
            return;
        }
        // The item is looked up by InAppId, and the outcome arrives later through one of the two
        // callbacks.
        DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.FindItemByID(InAppId),
                    PurchaseCompleted,
                    PurchaseNoCompleted);
        // Logged right after the request, whatever its outcome.
        AnalytiAll.EventManager.ButtonClick("bPurchase_" + InAppId);
    }
    public void Back()
    {
        if (inited == false)
        {
            AMEvents.Ad.Interstitial.Show();
            inited = true;
        }
        // Reactivates the controls cached by an earlier DisabledExcessButtons(false).
        DisabledExcessButtons(true);
        Debug.Log("Back");
    }
    void showNetFail()
    {
        noConnect.SetActive(true);
        noConnect.GetComponent<TweenScale>().ResetToBeginning();
        noConnect.GetComponent<TweenScale>().PlayForward();
        blackScreen.SetActive(true);
        blackScreen.GetComponent<TweenAlpha>().ResetToBeginning();
        blackScreen.GetComponent<TweenAlpha>().PlayForward();
    }
    /// <summary>
    /// Same flow as NoADS, but for an item id the caller supplies.
    /// </summary>
    void  PurchaseRequest(string id)
    {
        if (DDDStoreManager.Instance.inited == false)
        {
            showNetFail();
            return;
        }
        DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.FindItemByID(id),
                                    PurchaseCompleted,
                                    PurchaseNoCompleted);
        AnalytiAll.EventManager.ButtonClick("bPurchase_" + id);
    }
    void PurchaseCompleted(DDDItemBase item)
    {
        // For example, an item id of "x" is logged as "bPurchase_xallsuccess".
        AnalytiAll.EventManager.ButtonClick("bPurchase_" + item.id + "allsuccess");
        DisableAd();
        purchaseCompletedEvent.Invoke();
    }
    void PurchaseNoCompleted(DDDItemBase item)
    {
        AMEvents.Ad.Interstitial.Show();
    }

    public void Restore()
    {
        if (DDDStoreManager.Instance.inited == false)
        {
            showNetFail();
            return;
        }
        DDDStoreManager.Instance.Restore();
        // Raised before ownership is checked, so listeners fire whether or not anything was
        // restored.
        purchaseCompletedEvent.Invoke();
        // Only the first non-consumable entry decides whether ads are removed.
        if (DDDStoreManager.Instance.nonconsumables[0].bought)
        {
            DisableAd();

            if (removeAdsButton)
            {
                removeAdsButton.SetActive(false);
            }
        }
    }

    Button[] Cbuttons;
    UIEventTrigger[] Nbuttons;
    EventTrigger[] Cevents;
    UISlider[] Csliders;
    /// <summary>
    /// With false, the active Buttons, UIEventTriggers, EventTriggers and UISliders in the scene
    /// are found, cached and deactivated. With true, the cached objects are reactivated, so objects
    /// that were already inactive stay untouched.
    /// </summary>
    public void DisabledExcessButtons(bool enabled)
    {
        if(!enabled)Cbuttons = FindObjectsOfType(typeof(Button)) as Button[];
        foreach(Button b in Cbuttons)
        {
            // Matching is by name, so any button whose name equals Exit's also stays visible.
            if(b.name != Exit.name)b.gameObject.SetActive(enabled);
        }
        if (!enabled) Nbuttons = FindObjectsOfType(typeof(UIEventTrigger)) as UIEventTrigger[];
        foreach (UIEventTrigger b in Nbuttons)
        {
            b.gameObject.SetActive(enabled);
        }
        if (!enabled) Cevents = FindObjectsOfType(typeof(EventTrigger)) as EventTrigger[];
        foreach (EventTrigger b in Cevents)
        {
            b.gameObject.SetActive(enabled);
        }
        if (!enabled) Csliders = FindObjectsOfType(typeof(UISlider)) as UISlider[];
        foreach (UISlider b in Csliders)
        {
            b.gameObject.SetActive(enabled);
        }
    }

    public void DisableAd()
    {
        AMEvents.Ad.Banner.DisableAd();
        Debug.Log("NoADS");
    }
    void OnDisable()
    {
        // Mirrors the OnEnable subscription, so re-enabling never adds a second handler.
        AMEvents.Ad.CrossClicked -= NoADS;
    }
}
