using System;

/// <summary>
/// A store back end: its subclass reports initialisation and purchases through the protected calls.
/// </summary>
public abstract class DDDStoreBase
{
    public bool isPurchasing;

    DDDItemBase pendingItem;
    Action<DDDItemBase> onDone;
    Action<DDDItemBase> onFail;

    public abstract void Init(DDDItemBase[] items);

    public virtual void Buy(DDDItemBase item, Action<DDDItemBase> onDone, Action<DDDItemBase> onFail)
    {
        pendingItem = item;
        this.onDone = onDone;
        this.onFail = onFail;
    }

    public abstract bool Restore();

    protected void Initialized()
    {
        DDDStoreManager.Instance.inited = true;
    }

    protected void InitializeFailed()
    {
        DDDStoreManager.Instance.inited = false;
    }

    protected void Purchase(DDDItemBase item)
    {
        item.bought = true;
        // A restored item has no pending Buy, so no callback
        Action<DDDItemBase> done = TakeCallback(item, onDone);
        if (done != null)
        {
            done(item);
        }
    }

    protected void PurchaseFailed(DDDItemBase item)
    {
        Action<DDDItemBase> fail = TakeCallback(item, onFail);
        if (fail != null)
        {
            fail(item);
        }
    }

    // The callback of the pending Buy when it is for this item; the pending Buy is then over
    Action<DDDItemBase> TakeCallback(DDDItemBase item, Action<DDDItemBase> callback)
    {
        if (item == null || item != pendingItem)
        {
            return null;
        }
        pendingItem = null;
        onDone = null;
        onFail = null;
        return callback;
    }
}
