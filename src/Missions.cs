using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Mission table, timer, difficulty and win or lose checks, shared through static fields.
/// </summary>
public class Missions : MonoBehaviour
{
	#region STRUCT_MISSIONS
	public struct ListMissions
	{
		public GameObject[] ObjectsMission;
		public int CountCompleteSubtasks;
		public int CostMission;
		public string DescriptionMission;

		/// <summary>
		/// Copies countComplSubtasks objects starting at index number_ of the shared list into an
		/// 11-slot array; number_ plus the count must not exceed the list length, and the count
		/// must not exceed 11.
		/// </summary>
		public ListMissions(List<GameObject> ObjMission_, int countComplSubtasks_, int Cost_, string descript_, int number_)
		{
			ObjectsMission = new GameObject[11];
			ObjMission_.CopyTo(number_, ObjectsMission, 0, countComplSubtasks_);

			CountCompleteSubtasks = countComplSubtasks_;
			CostMission = Cost_;
			DescriptionMission = descript_;
		}
	}
	#endregion

	public static Vector3[] RandPositionObject = new Vector3[5]	{			// занчения для random для двигающихся объектов 
		new Vector3(-22.4f, -1.04f, 7.11f),										// В музее
		new Vector3(-22.4f, -28.3f, -1.7f),										// в спутнике
		new Vector3(-22.4f, 26.07f, -1.7f),										// в МСС 1
		new Vector3(-38.2f, -0.43f, -6.19f),									// В МСС 3
		new Vector3(5.8f, -0.89f, -6.19f) };									// в шаттле
	
	private const int COUNT_MISSIONS = 11;				// количество миссий на обновление
	private const int FINILY_MISSION = 11;				// миссия по выходу из игры (выходной люк)
	/// <summary>
	/// Default mission time in seconds when no saved timer exists.
	/// </summary>
	private const int START_TIMER = 555;				// начальных отсчет времени для миссии, измеряется в секундах

	public List<GameObject> MissionOfObject;			// обьекты для сбора информации - миссии
	public List<GameObject> RandPosObj;					// обьекты с случайной позицией

	public GameObject _Player;							// игровой обьект игрока

	public AudioClip MusicLose;							// проигрыш
	public AudioClip MusicWon;							// выигрыш

	/// <summary>
	/// Multiplies the starting time: 555 s on hard (0.5) gives 277.5 s, on medium (0.7) 388.5 s.
	/// </summary>
	public static float DifficultyMission;				// контроллер количества объектов сложности игры (0,5f, 0,7f, 1)
														// уменьшает необходимо найти корректируе время



	public static int TimeOutMission = 15;				// окончание отсчета времени (красный)

	public static float StartTimeMission;				// общее количество времени на миссию

	public static int NumberMission = 0;				// текущий номер миссии из списка

	public static Missions Inst;						// access to this class

	public static ListMissions[] DataForMission;		// in this array
															// 0 обьект панель управления включить, 
															// 1 найти инструмент, 
															// 2 проводку налточить, 
															// 3 панель управления, 
															// 5 исправить проводку (вторая станция), 
															// 6 связать нужные модули, 
															// 7 панель управления шлюзом входным включить,
															// 8 выключить панель, 
															// 9 выход в космос, 
															// 10 закрыть шлюз, 
															// 11 набор созвездий, 
															// 18 попасть в шаттл, 
															// 19 миссия поиска еды в инопланетян

	public static float TimeMission;					// отсчет 

	void Awake ()
	{
		Inst  = this;
	}

	// Use this for initialization
	void Start ()
	{
		SelectPac.ClickOnPlay_iOS = false;

		InitMissions();

		// Mission index comes from saved prefs after the table is built, so it must match a table
		// entry.
		NumberMission = PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsMissions);

	}
	
	// Update is called once per frame
	void Update ()
	{
		// The clock does not run until the player presses a key, and not outside gameplay.
		if(NGameMenu.Instance.State != NGameMenu.NGameMenuState.Game || 
		   PlayerController._AnyKeyDown == false)
		{
			return;
		}
		else
		{
			TimeMission = GetEditingTime(TimeMission);			// определяем количество секунд

			if(InterectiveObjects.OpenDoorShattle == true && !IsInvoking("DetectStatusGame"))
			{
				// Scheduled once when the shuttle door opens, firing 4.5 s later.
				Invoke("DetectStatusGame", 4.5f);
			}

			DetectStatusOfStamina();

			DetectStatusMissionOfTime(TimeMission);
		}
	}

	void InitMissions()
	{
		DifficultyMission = 1f;

		if(MovementMenu.SelectEasyMode == true)
			DifficultyMission = 1f;

		if(MovementMenu.SelectMediumMode == true)
			DifficultyMission = 0.7f;

		if(MovementMenu.SelectHardMode == true)
			DifficultyMission = 0.5f;

		// A saved timer also brings its saved difficulty, overriding the menu selection above.
		if(PlayerPrefs.HasKey(PlayerPrefsController.KeyPrefsTimer))
		{
			StartTimeMission = PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsTimer);
			DifficultyMission = PlayerPrefsController.LoadFloatValue(PlayerPrefsController.KeyPrefsDifficulty);
			// The saved time is already scaled by its difficulty.
			StartTimeMission /= DifficultyMission;
		}
		else
			StartTimeMission = START_TIMER;
		
		// SetBeginingTime restores this scaled time.
		TimeMission = StartTimeMission * DifficultyMission;


		DataForMission = new ListMissions[]
		{
			// 4 этап
			new ListMissions(MissionOfObject, 1, 100, "панель управления включить на станции", 0),
			// 5 этап
			new ListMissions(MissionOfObject, 1, 50, "найти инструмент", 1),
			// 6 этап
			new ListMissions(MissionOfObject, 2, 120, "устранить неполадки в проводке", 2),
			// 7 этап
			new ListMissions(MissionOfObject, 1, 100, "включить повторно панель управления", 4),
			// 8 этап
			new ListMissions(MissionOfObject, 1, 100, "устранить неполадки в проводке_!", 5),
			// 9 этап
			new ListMissions(MissionOfObject, 1, 100, "подключить панель управления", 6),
			// 10 этап
			new ListMissions(MissionOfObject, 1, 100, "через панель управления открыть люк", 7),
			// 11 этап
			new ListMissions(MissionOfObject, 1, 100, "через панель управления закрыть люк", 8),
			// 12 этап
			new ListMissions(MissionOfObject, 1, 100, "выйти в открытый космос", 9),			
			// 13 этап
			new ListMissions(MissionOfObject, 1, 100, "закрыть за собой люк", 10),		
			// 14 этап
			new ListMissions(MissionOfObject, 7, 250, "найти поломки обшивки и устранить", 11),	
			// 15 этап
			new ListMissions(MissionOfObject, 1, 250, "открыть дверь шаттла", 18)
		};
	}

	void LoadDataForMission(int indexMission_)
	{
		if(indexMission_ == 0)
		{

		}
	}

	void DetectStatusMissionOfTime(float time_)
	{
		// Runs every frame once time is up, so the lose sound, OnLost and analytics repeat while
		// the state stays Game.
		if(time_ <= 0f)
		{
			SoundPlayer.Instance.Play(MusicLose, 1f);
			NGameMenu.Instance.OnLost();

			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("data", "some_data");
			AnalytiAll.EventManager.LogEvent("Level_lose", param);
			// The score is sent as part of the event name, one event name per score value.
			AnalytiAll.EventManager.LogEvent("Score." + PlayerController.ScorePlayer, param);
		}
	}

	void DetectStatusOfStamina()
	{
		if(PlayerController.StaminaPlayer <= 0f)
		{
			SoundPlayer.Instance.Play(MusicLose, 1f);
			NGameMenu.Instance.OnLost();

			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("data", "some_data");
			AnalytiAll.EventManager.LogEvent("Level_lose", param);
			AnalytiAll.EventManager.LogEvent("Score." + PlayerController.ScorePlayer, param);
		}
	}
	
	public void DetectStatusGame()									// при входе в шаттл миссии считаются выполнеными
	{
		SoundPlayer.Instance.Play(MusicWon, 1f);

		NGameMenu.Instance.OnWon();
	}
	
	private float GetEditingTime(float timeMission)
	{
		timeMission -= Time.deltaTime;
		
		return timeMission;
	}
	
	#region PUBLIC_FUNCTION
	public static void SetBeginingTime()
	{
		TimeMission = StartTimeMission * DifficultyMission;
	}

	public static float GetBeginTime()
	{
		return StartTimeMission;
	}

	public List<GameObject> GetListObjectMission()
	{
		return MissionOfObject;
		
	}
	#endregion
}
