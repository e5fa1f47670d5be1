/*
 * In Awake, tints the Image with the chosen color when it has no sprite assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissingImageColor : MonoBehaviour
{
    public Color color = Color.black;

    void Awake()
    {
        Image img = GetComponent<Image>();

        if(img && !img.sprite)
        {
            img.color = color;
        }
    }
}
