/*
 * Every frame copies the saved score from PlayerPrefsController into whichever of the two labels
 * are assigned. Both labels show the same value and follow any change made to it elsewhere.
 */
using UnityEngine;

public class HighScore : MonoBehaviour {   
	
	public UILabel		LabelHighScoreMac;
    public UILabel      LabelHighScoreiOS;

    // Use this for initialization
    void Start () {
	
    }
	
	// Update is called once per frame
	void Update ()
	{
		ShowHighScore();
	}

    private void ShowHighScore()
    {   
        if (LabelHighScoreMac != null)
        {
            LabelHighScoreMac.text = PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsScore).ToString();
        }
        if (LabelHighScoreiOS != null)
        {
            LabelHighScoreiOS.text = PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsScore).ToString();
        }
    }
}
