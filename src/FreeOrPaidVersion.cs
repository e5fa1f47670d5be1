/*
 * Holds a static free-version flag, true by default; BuyRemoveAds hides itself when it is false.
 */
using UnityEngine;

public class FreeOrPaidVersion
{

    public static bool freeVersion = true;

}
