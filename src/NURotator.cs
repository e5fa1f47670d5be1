using UnityEngine;

public class NURotator : MonoBehaviour
{
    RectTransform rt;
    public Vector3 SpeedVector;

    // Use this for initialization
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }
    // Update is called once per frame
    void Update()
    {
        // Euler degrees per second; scaling by deltaTime keeps the speed independent of frame
        // rate.
        rt.Rotate(SpeedVector * Time.deltaTime);
    }
}
