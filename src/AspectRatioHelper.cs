/*
 * Keeps the AspectRatioFitter on the same object set to the Image sprite's width-to-height ratio,
 * once in Awake and then every frame in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectRatioHelper : MonoBehaviour
{
    UnityEngine.UI.AspectRatioFitter fitter;
    UnityEngine.UI.Image img;
    
    void Awake()
    {
        Do();
    }

    void Do()
    {
        fitter = GetComponent<UnityEngine.UI.AspectRatioFitter>();
        img = GetComponent<UnityEngine.UI.Image>();
        if (img.sprite!= null) {
            // A 200 by 100 sprite gives 2.0.
            float spriteRatio = img.sprite.rect.width / img.sprite.rect.height;
            fitter.aspectRatio = spriteRatio;
        }
    }

    void Update()
    {
        if (Application.isEditor) Do();
    }
}
