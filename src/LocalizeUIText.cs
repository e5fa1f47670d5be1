/*
 * Translates a UI Text once. Awake hides it so the untranslated string is not shown. The first
 * frame in which Localizator is ready replaces the text with its localized form, shows it and
 * removes this component. In editor play mode, Localizator is forced to initialize instead of
 * waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUIText : MonoBehaviour
{
    Text text;

    void Awake()
    {
        if (!text)
        {
            text = GetComponent<Text>();
        }
        if (text)
        {
            text.enabled = false;
        }
        if (!text)
        {
            Destroy(this);
        }
    }

    void Start()
    {
        if (text && Localizator.isInited)
        {
            MakeLocalized();
        }
    }

    public void ForceUpdate()
    {
        MakeLocalized();
    }

    void Update()
    {
        if (text && !text.enabled)
        {
            MakeLocalized();
        }
    }

    void MakeLocalized()
    {
        if (Application.isPlaying)
        {
            if (Localizator.isInited)
            {
                if (!text)
                {
                    text = GetComponent<Text>();
                }
                // The displayed string is the input to Localize. The component is removed right
                // after so Update does not translate it a second time.
                text.text = Localizator.Localize(text.text);
                text.enabled = true;
                Destroy(this);
            }
            else if (Application.isEditor)
            {
                if (!text)
                {
                    text = GetComponent<Text>();
                }
                Localizator.ForceInit();
                text.text = Localizator.Localize(text.text);
                text.enabled = true;
                Destroy(this);
            }
        }
    }
}
