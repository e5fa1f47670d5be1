using System;
using UnityEngine;

namespace CustomCode
{
    /// <summary>
    /// Loads the game's resources at startup and tells who waits for them.
    /// </summary>
    public class CustomResourcesManager : MonoBehaviour
    {
        public static event Action EndInit;

        void Start()
        {
            Localizator.ForceInit();
            if (EndInit != null)
            {
                EndInit();
            }
        }
    }
}
