/*
 * Drives the in-game HUD by reading static state from PlayerController, Missions and NGameMenu
 * every frame. It does not listen for events. Update calls its helpers in a fixed order, so later
 * calls win. The food-search part of ShowSpriteUSE runs after the mission-object part and can
 * overwrite WidgetSlider and the use sprites. The platform flags are set once in Start, and with
 * their current values only the iOS branches run. The class also writes back to shared state: it
 * clears PlayerController.ListFindFoods while food search is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIControl : MonoBehaviour
{
	public UISprite _CentreScreen;								// экран процесса миссий
	public UILabel LblTimer;
	public UISprite SprtTimer;
	public UISprite SprtStamina;
	public UISprite SliderStamina;								// игровое табло - выносливость
	public UISprite SprtFuell;
	public UISprite SliderFuell;

	public UISprite SprtScore;									// центра экрана
	public UILabel LblScore;
	public UISprite SliderRepair;								// количество устранений неполадок (слайдер)

	public UILabel ComplSubtasks;
	
	public GameObject SprtUSE_iOS;
	public GameObject SprtUSE_MAC;								// найден предмет с которыи идет взанимодействие

	public GameObject SprtUseObject;

	public GameObject WidgetSlider;
	public GameObject WidgetFuell;
	public GameObject WidgetStamina;
	public GameObject WidgetMission;
	public GameObject WidgetControl;
		
	public GameObject HelpRuCurMission;							// обьект хранящий мини окно выполняемой миссии

	public GameObject SpaceStationIN;
	public GameObject SpaceStationOUT;

	public Camera _MyCamera;									// the game camera

	public List<GameObject> ListSprtMissions;
	public List<GameObject> ListSprtGoals;

	public AudioClip ApplyControlPanel;							// сучет выполнения поставленной задачи
	public AudioClip UseRepear;
	

	/// <summary>
	/// Divisor that turns stamina and fuel values into slider fill, so the bar is full when the
	/// value is 100.
	/// </summary>
	private const int COEF_SHOW_STAMINA = 100;
	private bool _Standalone;									// платформа ОСХ
	private bool _iOS;											// платформа iOS

	// Use this for initialization
	void Start ()
	{
		DetectPlatforms();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Outside the Game state on standalone, the cursor is freed so menus can be clicked. This
		// method never locks it again.
		if(NGameMenu.Instance.State != NGameMenu.NGameMenuState.Game && _Standalone)
		{
			Cursor.visible = true;
			Screen.lockCursor = false;
		}

		DetectShowSliders();
		SliderRepair.fillAmount = PlayerController.AmountRepair;
		DetectLevelStamina();
		ShowTimer();
		ShowSpriteUSE();
		ShowCentreScreenState();

		// The small current-mission window shows only on iOS during play. On every other platform
		// it stays hidden.
		if(_iOS)
		{
			ShowStateTakeObject();

			if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game)
				HelpRuCurMission.SetActive(true);
			else
				HelpRuCurMission.SetActive(false);
		}
		else
			HelpRuCurMission.SetActive(false);


		ShowCurrentGoals();
		ShowCurrentCountComplSubtasks();
		ShowScore();

		// The tutorial panels stay up until the player's first input and are hidden while paused.
		if(!PlayerController._AnyKeyDown &&
		    NGameMenu.Instance.State != NGameMenu.NGameMenuState.Pause)
		{
			ShowTutorial(true);
		}
		else
			ShowTutorial(false);
	}

	/// <summary>
	/// Fixed values: every `_Standalone` branch is skipped, so the Mac use sprite, the cursor
	/// release and WidgetControl are never touched.
	/// </summary>
	private void DetectPlatforms()
	{		
			_Standalone = false;
		
			_iOS = true;
	}
	
	#region ANIMATION_SPRITE_FUNCTION
	private void ShowCentreScreenState()
	{
		if(PlayerController.ClickUse)
		{
			_CentreScreen.GetComponent<TweenRotation>().enabled = true;			
			// Spin gets faster as the repair progresses. For example, AmountRepair 0.5 gives 1 −
			// 0.7 = 0.3 s, and the duration reaches 0 at AmountRepair ≈ 0.714.
			_CentreScreen.GetComponent<TweenRotation>().duration = 1f - PlayerController.AmountRepair * 1.4f;
		}
		else
			_CentreScreen.GetComponent<TweenRotation>().enabled = false;

		if(PlayerController.MissionCompleate)
		{
			_CentreScreen.GetComponent<TweenScale>().enabled = true;
		}
		else
		{
			_CentreScreen.GetComponent<TweenScale>().enabled = false;
			// Disabling the tween leaves the scale wherever the pulse stopped, so it is reset to
			// 1.
			_CentreScreen.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	/// <summary>
	/// Called by name through Invoke from ShowScore, so renaming it silently stops the pulse from
	/// ending.
	/// </summary>
	private void AnimatScoreOff()
	{
		SprtScore.GetComponent<TweenScale>().enabled = false;
	}

	private void ShowScore()
	{
		// The pulse starts only when the shown score differs from the current one, i.e. on the
		// frame it changes, and is switched off 2.5 s later.
		if(LblScore.text != PlayerController.ScorePlayer.ToString())
		{
			SprtScore.GetComponent<TweenScale>().enabled = true;
			// Restarting the timer means repeated score changes keep the pulse going until 2.5 s
			// after the last change.
			CancelInvoke("AnimatScoreOff");
			Invoke("AnimatScoreOff", 2.5f);
		}

		LblScore.text = PlayerController.ScorePlayer.ToString();

	}

	private void ShowTutorial(bool param_)
	{
		// On standalone, the controls help shows only on mission 0. It is hidden whenever param_
		// is false, and otherwise left as it was.
		if(Missions.NumberMission == 0 && _Standalone && param_)
			WidgetControl.SetActive(param_);
		else
			if(_Standalone && param_ == false)
				WidgetControl.SetActive(param_);

		WidgetMission.SetActive(param_);

		// Only the entry for the current mission is toggled. Sprites for other missions keep
		// whatever state they had.
		for(int i = 0; i < ListSprtMissions.Count; i++)
		{
			if(i == Missions.NumberMission)
				ListSprtMissions[i].SetActive(param_);
		}
	}

	private void ShowCurrentCountComplSubtasks()
	{
		// Shows progress such as "2/7". NumberMission must be a valid index into DataForMission.
		ComplSubtasks.text = PlayerController.CountComplSubtasks.ToString() + "/" + 
			Missions.DataForMission[Missions.NumberMission].CountCompleteSubtasks.ToString();
	}

	private void ShowCurrentGoals()
	{
		// Exactly one goal sprite is active, the one for the current mission. None is active if
		// NumberMission is past the end of the list.
		for(int i = 0; i < ListSprtGoals.Count; i++)
		{
			if(i == Missions.NumberMission)
				ListSprtGoals[i].SetActive(true);
			else
				ListSprtGoals[i].SetActive(false);
		}
	}

	
	private void DetectLevelStamina()
	{
		// At 15 stamina or less the sprite flashes. Above that, the color is reset to white
		// because the stopped tween leaves it mid-cycle.
		if(PlayerController.StaminaPlayer <= 15f)
		{
			SprtStamina.GetComponent<TweenColor>().enabled = true;
		}
		else
		{
			SprtStamina.GetComponent<TweenColor>().enabled = false;
			SprtStamina.color = Color.white;
		}
	}
			
	private void ShowStateTakeObject()
	{
		if(PlayerController.ClickUse)
			SprtUseObject.SetActive(true);
		else
			SprtUseObject.SetActive(false);
	}
	
	private void ShowTimer()
	{
		// "{0:0}" rounds to whole seconds, so 12.6 is shown as "13".
		LblTimer.text = string.Format("{0:0}", Missions.TimeMission);
		
		// Once time falls to TimeOutMission, the red flash is switched on and never switched off
		// here.
		if(Missions.TimeMission <= Missions.TimeOutMission)
			SprtTimer.GetComponent<TweenColor>().enabled = true;
	}
	
	private void DetectShowSliders()
	{	
		// Both checks run independently. If both flags are true, the fuel widget wins because its
		// block runs second.
		if(PlayerController.HasStamina == true)
		{
			WidgetStamina.SetActive(true);
			WidgetFuell.SetActive(false);
			SliderStamina.fillAmount = PlayerController.StaminaPlayer / COEF_SHOW_STAMINA;
		}
		
		if(PlayerController.HasFuell == true)
		{
			WidgetFuell.SetActive(true);
			WidgetStamina.SetActive(false);
			SliderFuell.fillAmount = PlayerController.FuellPlayer / COEF_SHOW_STAMINA;
		}
	}
	
	private void ShowSpriteUSE()
	{
		if(PlayerController.HasFindObjectMission == true)				// в миссии обьект(и) для пользования
		{
			// Highlights only the current mission's objects and skips null slots, since
			// ObjectsMission has room for 11 and unused slots stay empty.
			for(int i = 0; i < Missions.DataForMission.Length; i ++)
			{
				if(i == Missions.NumberMission)
				{
					for(int j = 0; j < Missions.DataForMission[i].ObjectsMission.Length; j ++)
					{
						if(Missions.DataForMission[i].ObjectsMission[j] != null)
						{
							Missions.DataForMission[i].ObjectsMission[j].GetComponent<TweenColor>().enabled = true;
						}
					}
				}
			}

			if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game)
			{
				if(PlayerController.OnTargetObjectMission == true)		// найден нужный для миссии обьект
				{
					WidgetSlider.SetActive(true);
					
					if(_Standalone)
						SprtUSE_MAC.SetActive(true);
					
					if(_iOS)
						SprtUSE_iOS.SetActive(true);
				}
				else
				{
					WidgetSlider.SetActive(false);
					
					if(_Standalone)
						SprtUSE_MAC.SetActive(false);
					
					if(_iOS)
						SprtUSE_iOS.SetActive(false);
				}
			}
			else
			{
				WidgetSlider.SetActive(false);

				if(_Standalone)
					SprtUSE_MAC.SetActive(false);

				if(_iOS)
					SprtUSE_iOS.SetActive(false);
			}
		}
		else
		{
			// The prompt is hidden only if the slider is currently shown, which avoids touching it
			// every frame.
			if(WidgetSlider.activeSelf)
			{
				WidgetSlider.SetActive(false);
				
				if(_Standalone)
					SprtUSE_MAC.SetActive(false);
				
				if(_iOS)
					SprtUSE_iOS.SetActive(false);
			}

			// Removes the highlight from every mission's objects and resets renderer color to
			// white, undoing any tint left by the stopped tween.
			for(int i = 0; i < Missions.DataForMission.Length; i ++)
			{
				for(int j = 0; j < Missions.DataForMission[i].ObjectsMission.Length; j ++)
				{
					if(Missions.DataForMission[i].ObjectsMission[j] != null)
					{
						Missions.DataForMission[i].ObjectsMission[j].GetComponent<TweenColor>().enabled = false;
						
						if(Missions.DataForMission[i].ObjectsMission[j].GetComponent<Renderer>() != null)
						{
							Missions.DataForMission[i].ObjectsMission[j].GetComponent<Renderer>().material.color = 
								Color.white;
						}
					}
				}
			}
		}


		// Runs after the mission-object block, so when food search is on, this decides the slider
		// and use sprite.
		if(PlayerController.HasFindFood == true)		// обьекты по сбору еды для миссии 
		{
			for(int n = 0; n < PlayerController.ListFindFoods.Count; n ++)
			{
				PlayerController.ListFindFoods[n].GetComponent<TweenColor>().enabled = true;
			}
			
			// The use prompt appears only when the object being aimed at is one of the scanned
			// food objects.
			if(PlayerController.ListFindFoods.Contains(PlayerController.OnTargetObjectFood))		// найден обьект со скана
			{
				WidgetSlider.SetActive(true);
				
				if(_Standalone)
					SprtUSE_MAC.SetActive(true);
				
				if(_iOS)
					SprtUSE_iOS.SetActive(true);
			}
			else
			{
				WidgetSlider.SetActive(false);
				
				if(_Standalone)
					SprtUSE_MAC.SetActive(false);
				
				if(_iOS)
					SprtUSE_iOS.SetActive(false);
			}
		}
		else
		{
			if(PlayerController.ListFindFoods.Contains(PlayerController.OnTargetObjectFood))
			{
				WidgetSlider.SetActive(false);
				
				if(_Standalone)
					SprtUSE_MAC.SetActive(false);
				
				if(_iOS)
					SprtUSE_iOS.SetActive(false);
			}

			//если выключили режим ФИНДФУД
			for(int i = 0; i < PlayerController.ListFindFoods.Count; i ++)
			{
				PlayerController.ListFindFoods[i].GetComponent<TweenColor>().enabled = false;
				PlayerController.ListFindFoods[i].GetComponent<Renderer>().material.color = Color.white;
			}

			// The list is emptied on every frame while food search is off, so food objects must be
			// added again when the mode turns back on.
			PlayerController.ListFindFoods.Clear();
		}
	}
	#endregion
}
