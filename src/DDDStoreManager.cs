using System;
using UnityEngine;

/// <summary>
/// Kept across scenes: holds the products and the store that sells them.
/// </summary>
public class DDDStoreManager : MonoBehaviour
{
    public static DDDStoreManager Instance;

    public DDDItemBase[] nonconsumables;
    public bool inited;

    DDDStoreBase store;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        // Instance is set first: the store may call back while it initialises
        store = new DDDStoreUIAP();
        store.Init(nonconsumables);
    }

    public DDDItemBase FindItemByID(string id)
    {
        foreach (DDDItemBase item in nonconsumables)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public void BuyItem(DDDItemBase item, Action<DDDItemBase> onDone, Action<DDDItemBase> onFail)
    {
        store.Buy(item, onDone, onFail);
    }

    public bool Restore()
    {
        return store.Restore();
    }

    public void UpdateItemInformation(DDDItemBase item, string title, string description, string price)
    {
        item.title = title;
        item.description = description;
        item.price = price;
    }
}
