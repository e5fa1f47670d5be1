/// <summary>
/// A label that shows its own text translated, once Localizator is ready.
/// </summary>
public class LocalizedUILabel : UILabel
{
    bool localized;

    void Update()
    {
        if (!localized && Localizator.isInited)
        {
            localized = true;
            text = Localizator.Localize(text);
        }
    }
}
