/*
 * Loads the "game" scene when a missions entry already exists in PlayerPrefs. Otherwise it only
 * saves mission position 1 under that key.
 */
using UnityEngine;

public class PlayLevel : MonoBehaviour {
    public  void BuySelectPac()
    {
        if (PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsMissions))
        {
            CustomLevelLoader.LoadLevel("game");
        }
        else
        {
            PlayerPrefsController.SavePositionMission(PlayerPrefsController.KeyPrefsMissions, 1);
        }
    }

        public void BackClick()
        {
        }
        // Update is called once per frame
        void Update () {
	
        }
}
