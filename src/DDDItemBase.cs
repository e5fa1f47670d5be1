using UnityEngine.Purchasing;

/// <summary>
/// One store product as wired in the inspector; title, description and price come from the store.
/// </summary>
[System.Serializable]
public class DDDItemBase
{
    public string id;
    public string idGooglePlay;
    public ProductType type;
    public bool bought;

    public string title;
    public string description;
    public string price;
}
