/*
 * Cycles the attached UITexture through texture, showing one entry every timer seconds and
 * wrapping to the first after the last.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimateTrick : MonoBehaviour
{

    public List<Texture> texture = new List<Texture>();
    UITexture uitex;
    int count;
    public float timer;

    // Use this for initialization
    void Start()
    {
        uitex = this.gameObject.GetComponent<UITexture>();
        count = 0;
        // timer is read only here, so changing it later does not change the repeat interval.
        InvokeRepeating("Animate", 0, timer);
    }

    void Animate()
    {
        uitex.mainTexture = texture[count];
        count++;
        if (count >= texture.Count)
        {
            count = 0;
        }
    }
}
