using UnityEngine;

/// <summary>
/// Holds scene references for doors, shuttle and satellite and applies the static flags to them
/// each frame during gameplay.
/// </summary>
public class InterectiveObjects : MonoBehaviour
{
	public static InterectiveObjects Inst;					// access to this class

	public GameObject NormalCabel;							// нормальная проводка в астронавте
	public GameObject BreakCabel;							// межсетевой кабель, сломанная обшивка
	
	public GameObject DoorIN;								// дверь в центре управления (на выход)
	public GameObject DoorIN_MoveTo;						// позиция открытой двери входной (к кораблю)
	public GameObject DoorIN_close;							// закрытая дверь в центре управления
	
	public GameObject DoorOUT;								// обьект двери на шаттл
	public GameObject DoorOUT_MoveTo;						// открытая дверь на шаттл
	public GameObject DoorOUT_close;						// закрытая дверь на шаттл
	
	public GameObject DoorShattleLeft;						// выходная дверь шаттла
	public GameObject DoorShattleRight;
	public GameObject DoorShattle_MoveToL;					// открытая выходная дверь шаттла
	public GameObject DoorShattle_MoveToR;

	public GameObject ShattleAnimation;						// анимация заднего хода шаттла
	public GameObject StationIN;							// внутренняя часть станции
	public GameObject Sputnik;								// спутник

	/// <summary>
	/// Static flags let other scripts request a state; the objects move toward it gradually rather
	/// than jumping.
	/// </summary>
	public static bool OpenDoorIN;
	public static bool OpenDoorOUT;
	public static bool PlayAnimationShattle;
	public static bool OpenDoorShattle;
	public static bool RunSputnik;

	public static bool UnvisibleStationIN;

	public static bool[] NumberNormCabel;					// вся обшивка разделена на части, статус каждой хранится в массиве
	public static int _NumberPart;							// номер элемента проводки
	public GameObject[] NormalCabelParts;					// части корпуса для устранения неполадок


	void Awake()
	{
		// Last instance to wake becomes Inst; only one is expected in the scene.
		Inst  = this;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game)
		{
			SetStatusDoorIN(OpenDoorIN);
			SetStatusDoorOUT(OpenDoorOUT);
			SetStatusAnimatShattle(PlayAnimationShattle);
			SetStatusDoorShattle(OpenDoorShattle);
			SetStatusStationIN(!UnvisibleStationIN);
			SetStatusSputnik(RunSputnik);
		}
	}
	
	public void SetStatusDoorIN(bool open_)
	{
		if(open_)
		{
			// Slerp by deltaTime times a rate eases toward the target each frame; opening uses 0.5
			// and closing the faster 0.8.
			DoorIN.transform.rotation = Quaternion.Slerp(DoorIN.transform.rotation, 
							DoorIN_MoveTo.transform.rotation,
							Time.deltaTime * 0.5f);
		}
		else
		{
			DoorIN.transform.rotation = Quaternion.Slerp(DoorIN.transform.rotation, 
							DoorIN_close.transform.rotation,
							Time.deltaTime * 0.8f);
		}
	}
	
	
	public void SetStatusDoorOUT(bool open_)
	{
		if(open_)
		{
			DoorOUT.transform.rotation = Quaternion.Slerp(DoorOUT.transform.rotation, 
							DoorOUT_MoveTo.transform.rotation,
							Time.deltaTime * 0.5f);
		}
		else
		{
			DoorOUT.transform.rotation = Quaternion.Slerp(DoorOUT.transform.rotation, 
							DoorOUT_close.transform.rotation,
							Time.deltaTime * 0.8f);
		}
	}
	
	/// <summary>
	/// There is no close branch: once opened, the shuttle doors stay where they are when the flag
	/// is cleared.
	/// </summary>
	public void SetStatusDoorShattle(bool open_)
	{
		if(open_)
		{
			DoorShattleLeft.transform.rotation = Quaternion.Slerp(DoorShattleLeft.transform.rotation,
							DoorShattle_MoveToL.transform.rotation,
							Time.deltaTime * 0.5f);
			
			DoorShattleRight.transform.rotation = Quaternion.Slerp(DoorShattleRight.transform.rotation,
							DoorShattle_MoveToR.transform.rotation,
							Time.deltaTime * 0.5f);
		}
	}
	
	public void SetStatusStationIN(bool show_)
	{
		StationIN.SetActive(show_);
	}

	public void SetStatusAnimatShattle(bool on_)
	{
		if(on_)
			ShattleAnimation.GetComponent<Animator>().enabled = true;
		else
			ShattleAnimation.GetComponent<Animator>().enabled = false;
	}

	/// <summary>
	/// The satellite animator is only switched on here, never off.
	/// </summary>
	public void SetStatusSputnik(bool run_)
	{
		if(run_)
			Sputnik.GetComponent<Animator>().enabled = true;
	}
	
	public void SetStatusCabel(bool repair_)			// неактуально
	{
		NormalCabel.SetActive(repair_);
		BreakCabel.SetActive(!repair_);
	}
	
	/// <summary>
	/// idx must be within NormalCabelParts or the indexer throws.
	/// </summary>
	public void SetStatusCabel_Parts(bool value_, int idx)
	{
		NormalCabelParts[idx].SetActive(value_);
	}
}
