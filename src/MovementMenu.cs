/*
 * Handles the main menu buttons. The Click methods record one chosen difficulty in three static
 * flags, and the iOS handlers toggle the logo, play, back and group buttons and hand off to NMenu
 * and SelectPac. HasNewGame is set when a new game starts and cleared on going back. While it is
 * set, picking a difficulty wipes the saved missions, timer and score.
 */
using UnityEngine;

public class MovementMenu : MonoBehaviour
{
    public static bool						SelectEasyMode;
    public static bool						SelectMediumMode;
    public static bool						SelectHardMode;
	public static bool						HasNewGame = false;

	public GameObject						Logo;

    public GameObject                       SettingsButton;

    public GameObject						_PlayButton;
	public GameObject						_MyButtonBack;
	public GameObject						_MyButtonBackSelect;
	public GameObject						ButtonBack;

	public GameObject						_GroupButtons;	

    // Use this for initialization
    void Start ()
    {	
    }
	
	// Update is called once per frame
	void Update ()
	{	
		// This runs every frame, so once the first-launch key exists it replaces the true that
		// StartNewGame sets on the next frame.
		if(PlayerPrefs.HasKey (PlayerPrefsController.KeyPrefsFirstLaunch))
		{
			MacMainMenu.Instance.HasDifficulty = false;			
		}
		else
		{
			MacMainMenu.Instance.HasDifficulty = true;			
		}			
    }
	
    public	void StartNewGame()
    {        
		MacMainMenu.Instance.HasDifficulty = true;
		
		MacMainMenu.Instance.MacMenuState = MacMainMenu.enMenuState.normal;
        MacMainMenu.Instance.OnPlayTap ();
		HasNewGame = true;
    }

    public  void ApplyStartNewGame()
    {	
		if (HasNewGame)//убираем состояния заданий при изменении сложности
		{
			PlayerPrefs.DeleteKey(PlayerPrefsController.KeyPrefsMissions);
			PlayerPrefs.DeleteKey(PlayerPrefsController.KeyPrefsTimer);
			PlayerPrefs.DeleteKey(PlayerPrefsController.KeyPrefsScore);
		}	
	}

	public void BackMainMenu()
	{
		HasNewGame = false;
	}

    /// <summary>
    /// Each Click method first clears progress if a new game is pending, then leaves exactly one of
    /// the three static flags true.
    /// </summary>
    public  void ClickEasy()
    {		
		ApplyStartNewGame();	
		SelectEasyMode		= 	true;
        SelectMediumMode    =   false;
        SelectHardMode      =   false;
    }
    public	void ClickMedium()
    {     
	    ApplyStartNewGame();
        SelectEasyMode  	=   false;
        SelectMediumMode 	=   true;
        SelectHardMode      =   false;

    }
    public	void ClickHard()
    {     
	    ApplyStartNewGame();
        SelectEasyMode = false;
        SelectMediumMode = false;
        SelectHardMode = true;

    }

	public void _ClickContinueGame_iOS()
	{		
		NMenu.Instance.HasSelectLevelMenu = false;
	}	

	/// <summary>
	/// Hides the group and back buttons and clears ClickOnPlay_iOS, which makes SelectPac hide its
	/// pack widget. It then opens NMenu's level selection and shows the back button for that
	/// screen.
	/// </summary>
	public void _StartNewGame_iOS()
	{				
		_GroupButtons.SetActive(false);
		_MyButtonBack.SetActive(false);
		HasNewGame = true;
		SelectPac.ClickOnPlay_iOS = false;
		NMenu.Instance.HasSelectLevelMenu = true;
		_MyButtonBackSelect.SetActive(true);		
		NMenu.Instance.OnPlayButton_Click();	
		ButtonBack.SetActive(false);		
	}	

	/// <summary>
	/// Setting ClickOnPlay_iOS here lets SelectPac show its pack widget again when the saved score
	/// is above zero.
	/// </summary>
	public void __ClickBack_iOS()
	{				
		NMenu.Instance.SetState(NMenu.NMenuState.Normal);		
		SelectPac.ClickOnPlay_iOS = true;
		_GroupButtons.SetActive(true);
		_MyButtonBackSelect.SetActive(false);		
		_PlayButton.SetActive(false);
		_MyButtonBack.SetActive (true);
        SettingsButton.SetActive(false);        
    }
	/// <summary>
	/// Restores the logo, settings and play buttons of the starting screen. Clearing
	/// ClickOnPlay_iOS hides SelectPac's widget.
	/// </summary>
	public void _ClickBack_iOS()
	{
		HasNewGame = false;
		
		Logo.SetActive(true);
        SettingsButton.SetActive(true);
        _PlayButton.SetActive(true);		

		SelectPac.ClickOnPlay_iOS = false;		

		_MyButtonBack.SetActive	(false);
		_GroupButtons.SetActive(false);		
	}

	/// <summary>
	/// After the first launch, Play reveals the difficulty group and, through ClickOnPlay_iOS,
	/// SelectPac's pack widget. On the first launch it goes straight to NMenu's play handler.
	/// </summary>
	public void _ClickOnPlay_iOS()
	{
		if(PlayerPrefs.HasKey (PlayerPrefsController.KeyPrefsFirstLaunch))
		{						
			ButtonBack.SetActive(false);
			Logo.SetActive(false);
            SettingsButton.SetActive(false);            
			_PlayButton.SetActive(false);
			SelectPac.ClickOnPlay_iOS = true;						
			_MyButtonBack.SetActive(true);			
			_GroupButtons.SetActive(true);
		}
		else
		{			
			NMenu.Instance.OnPlayButton_Click();						
		}		
	}												    
}
