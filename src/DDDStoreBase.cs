using System;

/// <summary>
/// A store back end: its subclass reports initialisation and purchases through the protected calls.
/// </summary>
public abstract class DDDStoreBase
{
    public bool isPurchasing;

    Action<DDDItemBase> onDone;
    Action<DDDItemBase> onFail;

    public abstract void Init(DDDItemBase[] items);

    public virtual void Buy(DDDItemBase item, Action<DDDItemBase> onDone, Action<DDDItemBase> onFail)
    {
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
        Answer(onDone, item);
    }

    protected void PurchaseFailed(DDDItemBase item)
    {
        Answer(onFail, item);
    }

    // Each Buy is answered once
    void Answer(Action<DDDItemBase> callback, DDDItemBase item)
    {
        onDone = null;
        onFail = null;
        if (callback != null)
        {
            callback(item);
        }
    }
}
