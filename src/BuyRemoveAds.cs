/*
 * Hides itself when the remove-ads item INAPP_ID is bought or the build is not free, and otherwise
 * lets the player buy that item. A successful purchase disables banner ads and hides this object.
 * A store failure, or closing the no-network notice shown when the store is not initialized, plays
 * an interstitial instead.
 */
using UnityEngine;

public class BuyRemoveAds : MonoBehaviour
{

    public string INAPP_ID;

    public GameObject noNet;
    public GameObject blackScreen;

    // Use this for initialization
    void Start()
    {
        if (DDDStoreManager.Instance.FindItemByID(INAPP_ID).bought || !FreeOrPaidVersion.freeVersion)
        {
            this.gameObject.SetActive(false);
        }
        // Both notices start hidden; showNetFail reveals them with scale and fade tweens.
        noNet.SetActive(false);
        blackScreen.SetActive(false);
    }

    void Update()
    {

    }

    void BuyFail(DDDItemBase item)
    {
        AMEvents.Ad.Interstitial.Show();
    }

    void BuyINAPPCombo2(DDDItemBase item)
    {
        AMEvents.Ad.Banner.DisableAd();
        this.gameObject.SetActive(false);
    }
    public void BuyINAPPItemsCombo2()
    {
        if (!DDDStoreManager.Instance.FindItemByID(INAPP_ID).bought)
        {
            // An uninitialized store is treated as having no network.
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
        AMEvents.Ad.Interstitial.Show();
    }
}
