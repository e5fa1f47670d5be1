/*
 * A help button toggles PlayerController._AnyKeyDown: each RunHelpCurrMission call sets it to
 * ClickHelpCurrMiss's old value, then flips the flag, which Start sets true.
 */
using UnityEngine;

public class TouchOnObjects : MonoBehaviour
{
    public static bool ClickHelpCurrMiss = false;

    void Start()
    {
        ClickHelpCurrMiss = true;
    }

    void Update()
    {

    }

    public void RunHelpCurrMission()
    {
        if(!ClickHelpCurrMiss)
        {
            PlayerController._AnyKeyDown = false;
            ClickHelpCurrMiss = true;
        }
        else
        {
            PlayerController._AnyKeyDown = true;
            ClickHelpCurrMiss = false;
        }
    }
}
