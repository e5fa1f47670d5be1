/*
 * Drives the player each frame: joystick input becomes a camera-relative force on the Rigidbody,
 * capped at MaxSpeed, while stamina or fuel drains with stick deflection. Start rebuilds the scene
 * from Missions.NumberMission, the current mission's description and values saved through
 * PlayerPrefsController, so the mission number must be set before this object starts. Each Update
 * refreshes the proximity flags, handles the use button, then raycasts forward and picks a target,
 * so a hold acts on the target chosen in the previous frame. Holding the button on a mission
 * object for about two seconds completes a subtask or a whole mission, advancing
 * Missions.NumberMission and saving progress. Most state is static and shared with other scripts
 * such as InterectiveObjects and TouchOnObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Foods found within 8 units by DetectDistanceToFood; DetectTargetObject matches the ray hit
    /// against these by name, and the list is cleared only when a food is eaten.
    /// </summary>
    public static List<GameObject> ListFindFoods = new List<GameObject>();
    public CNJoystick NJoy;
    public GameObject Loca;
    /// <summary>
    /// True while the use button is held on a mission object; reset on release or when the hold
    /// completes, and set true after a food is eaten.
    /// </summary>
    public static bool ClickUse;
    //нужен для обнаружения завершения задания
    public static bool MissionCompleate;
    /// <summary>
    /// True only when the forward ray hits an object of the current mission while one is within 14
    /// units; NumberTargetObject then holds its index.
    /// </summary>
    public static bool OnTargetObjectMission;
    /// <summary>
    /// Food under the ray, chosen from ListFindFoods by name; set back to null after the food is
    /// eaten.
    /// </summary>
    public static GameObject OnTargetObjectFood;
    /// <summary>
    /// Latches true on the first non-zero stick input in MovePlayer; cleared by Start, the F key,
    /// subtask completion and TouchOnObjects.
    /// </summary>
    public static bool _AnyKeyDown = false;
    /// <summary>
    /// Starts from the selected pack's value in Start; MovePlayer drains it only while HasStamina
    /// is set.
    /// </summary>
    public static float StaminaPlayer = 100;
    /// <summary>
    /// Starts from the selected pack's value in Start; MovePlayer drains it only while HasFuell is
    /// set.
    /// </summary>
    public static float FuellPlayer = 100;
    public static bool HasFindObjectMission;
    public static bool HasFindFood;
    /// <summary>
    /// Upper bound on the Rigidbody's speed; MovePlayer rescales faster velocities down to this
    /// length.
    /// </summary>
    public static float MaxSpeed = 10.0f;
    /// <summary>
    /// Magnitude of the force added each frame; the direction is normalized first, so stick
    /// deflection does not change it.
    /// </summary>
    public static float Acceleretion = 5.0f;       // здесь Character это Rigidbody
    /// <summary>
    /// Reset to 0 in Start and on mission completion, compared against the current mission's
    /// CountCompleteSubtasks and saved after each subtask.
    /// </summary>
    public static int CountComplSubtasks = 0; // count task
    public static int ScorePlayer = 0;         // очки
    public AudioClip Scafander;
    public AudioClip PanelControllAccess;
    public AudioClip _Lose;
    public AudioClip _MissionCompl;
    public static RaycastHit _HitCamera;
    /// <summary>
    /// Filled in Start from Missions.Inst when that instance exists.
    /// </summary>
    public static List<GameObject> ListObjMission;
    /// <summary>
    /// Iterated every frame by DetectDistanceToFood, so it must be non-null before the first
    /// Update.
    /// </summary>
    public static List<GameObject> ListFoods;
    /// <summary>
    /// Stamina removed in the last frame; 0 when the stick is centred.
    /// </summary>
    public static float CountMinus;
    /// <summary>
    /// Fuel removed in the last frame; 0 when the stick is centred.
    /// </summary>
    public static float CountMinusFuell;
    /// <summary>
    /// Hold progress from 0 to 1; a hold completes when it reaches 1 and progress is reset to 0.
    /// </summary>
    public static float AmountRepair;             //пополнение
    /// <summary>
    /// Together with HasFuell this picks which resource drains; Start sets one true and the other
    /// false depending on the mission.
    /// </summary>
    public static bool HasStamina;
    public static bool HasFuell;

    public AudioSource StationSound;
    public AudioSource _PlayerSound;

    /// <summary>
    /// Drain per frame, not per second: full deflection removes 0.005 a frame, so 100 stamina lasts
    /// 20000 frames, about 333 seconds at 60 fps.
    /// </summary>
    private const float COEF_MINUS = 0.005f;  // переменная для замедления слайдера Stamina
    private const float COEF_MINUS_FUELL = 0.005f;  // переменная для замедления слайдера Fuell
    /// <summary>
    /// Progress gained per second of hold: 1 / 0.5 gives a two-second hold.
    /// </summary>
    private const float COEF_AMOUNT = 0.5f;
    /// <summary>
    /// A mission with 3 subtasks earns 3 × 5 = 15 for the subtasks plus this 15 on completion, 30
    /// in total.
    /// </summary>
    private const int COEF_SCORE = 15;                //коээф. добавления очков за выполнение основного задания
    private const int COEF_SCORE_SUBTASK = 5;          //коээф. добавления очков за выполнение подзадания

    /// <summary>
    /// Used only with pack 0 when no stamina value, or 0, was saved.
    /// </summary>
    private const float STOCK_STAMINA = 34;     //запас Кислорода оставшегося у игрока
    private const float STOCK_FUELL = 34;       //запас топливо оставшегося у игрока

    /// <summary>
    /// Index into the current mission's ObjectsMission, set by DetectTargetObject; ListenerClicks
    /// deactivates the object at this index when a subtask completes.
    /// </summary>
    private int NumberTargetObject;

    /// <summary>
    /// True for the first Update only, which pauses and resumes the menu once and then clears it.
    /// </summary>
    public bool joyEnDis = true;// для джойстика. включить/выключить

    /// <summary>
    /// Press and release state set by ClickMobilePress and ClickMobileRelease and read by
    /// ListenerClicks; both start false.
    /// </summary>
    bool PressClickiOS;
    bool RealeseClickiOS;

    /// <summary>
    /// On resume, hides the repaired objects of earlier missions whose description matches one of
    /// the three listed; only indices below the current mission are visited.
    /// </summary>
    private void LoadStateObjMission()
    {
        for (int i = 0; i < Missions.NumberMission; i++)
        {
            if (Missions.DataForMission[i].DescriptionMission == "устранить неполадки в проводке" ||
                Missions.DataForMission[i].DescriptionMission == "устранить неполадки в проводке_!" ||
                Missions.DataForMission[i].DescriptionMission == "найти поломки обшивки и устранить")
            {
                // Walks all of that mission's subtask objects, skipping null entries.
                for (int k = 0; k < Missions.DataForMission[i].CountCompleteSubtasks; k++)
                {
                    if (Missions.DataForMission[i].ObjectsMission[k] != null)
                    {
                        Missions.DataForMission[i].ObjectsMission[k].SetActive(false);
                    }
                }
            }
        }
    }

    private void Start()
    {
        // Logs a Level_start analytics event with a fixed payload.
        Dictionary<string, string> dictStart = new Dictionary<string, string>();
        dictStart.Add("data", "some_data");
        AnalytiAll.EventManager.LogEvent("Level_start", dictStart);
        // Stores 1 under the first-launch key on every start.
        PlayerPrefsController.SaveFirstLaunch(PlayerPrefsController.KeyPrefsFirstLaunch, 1);


        // Both lists must be loaded before Update's distance checks run.
        FillObjectsMission();
        FillFoods();
        CountComplSubtasks = 0;

        // Missions 0–7 use the station sound and 8 and up the player sound; Update re-applies this
        // each frame in the game state.
        if (Missions.NumberMission <= 7)
        {
            StationSound.enabled = true;
            _PlayerSound.enabled = false;
        }

        if (Missions.NumberMission >= 8)
        {

            StationSound.enabled = false;
            if (UserSettings.SoundEnabled)
                _PlayerSound.enabled = true;
            else
                _PlayerSound.enabled = false;
        }

        // Missions 2 to 11 restore the hidden state of objects repaired in earlier missions.
        if (Missions.NumberMission >= 2 && Missions.NumberMission <= 11)
        {
            LoadStateObjMission();
        }

        // From mission 5 on, the cable is shown as already fixed.
        if (Missions.NumberMission >= 5)
        {
            InterectiveObjects.Inst.SetStatusCabel(true);
        }

        // From mission 10, the station interior is hidden; with 6 or more saved subtasks, the
        // shuttle door is closed and its animation plays.
        if (Missions.NumberMission >= 10)
        {
            InterectiveObjects.UnvisibleStationIN = true;
            if (PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsCountSubtasks) >= 6)
            {
                InterectiveObjects.OpenDoorShattle = false;
                InterectiveObjects.PlayAnimationShattle = true;
            }
        }

        // Each description below sets the cable and door flags for that mission as it begins;
        // these rely on Missions.NumberMission being a valid index into DataForMission.
        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "включить повторно панель управления")
        {
            InterectiveObjects.Inst.SetStatusCabel_Parts(true, 0);
            InterectiveObjects.Inst.SetStatusCabel_Parts(true, 1);
        }

        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "через панель управления закрыть люк")
        {
            InterectiveObjects.OpenDoorIN = true;
        }

        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "выйти в открытый космос")
        {
            InterectiveObjects.OpenDoorOUT = true;
            HasFuell = true;
            HasStamina = false;
        }

        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "закрыть за собой люк")
        {
            InterectiveObjects.OpenDoorOUT = true;
        }

        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "открыть дверь шаттла")
        {
            InterectiveObjects.OpenDoorShattle = true;
            InterectiveObjects.RunSputnik = true;
        }

        _AnyKeyDown = false;

        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission != "выйти в открытый космос" || Missions.DataForMission[Missions.NumberMission].DescriptionMission != "закрыть за собой люк" || Missions.DataForMission[Missions.NumberMission].DescriptionMission != "найти поломки обшивки и устранить" || Missions.DataForMission[Missions.NumberMission].DescriptionMission != "открыть дверь шаттла")
        {
            HasFuell = false;
            HasStamina = true;
        }
        // For these four descriptions the flags end with fuel draining and stamina not, whatever
        // was set just above.
        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "выйти в открытый космос" || Missions.DataForMission[Missions.NumberMission].DescriptionMission == "закрыть за собой люк" || Missions.DataForMission[Missions.NumberMission].DescriptionMission == "найти поломки обшивки и устранить" || Missions.DataForMission[Missions.NumberMission].DescriptionMission == "открыть дверь шаттла")
        {
            HasFuell = true;
            HasStamina = false;
        }
        // Starting amounts come from the selected pack's effects.
        StaminaPlayer = SelectPac.ListEffects[SelectPac.NumberSelectPac]._Stamina;
        FuellPlayer = SelectPac.ListEffects[SelectPac.NumberSelectPac]._Fuell;
        // For pack 0, a missing or zero saved value replaces the pack's amount with the stock 34;
        // otherwise the pack value stands.
        if (SelectPac.NumberSelectPac == 0)
        {
            if (PlayerPrefsController.LoadFloatValue(PlayerPrefsController.KeyPrefsStamina) == 0)
            {
               StaminaPlayer = STOCK_STAMINA;
            }

            if (PlayerPrefsController.LoadFloatValue(PlayerPrefsController.KeyPrefsFuell) == 0)
            {
                FuellPlayer = STOCK_FUELL;
            }
        }

        // A resumed mission restores the saved position and score; missing coordinates load as 0.
        if (Missions.NumberMission != 0)
        {
            float posX = PlayerPrefsController.LoadPositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerX);
            float posY = PlayerPrefsController.LoadPositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerY);
            float posZ = PlayerPrefsController.LoadPositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerZ);
            Vector3 location = new Vector3(posX, posY, posZ);
            transform.localPosition = location;
            ScorePlayer = PlayerPrefsController.LoadIntValue(PlayerPrefsController.KeyPrefsScore);
        }

        // Mission 0 resets the shuttle and station flags and the score.
        if (Missions.NumberMission == 0)
        {
            InterectiveObjects.PlayAnimationShattle = false;
            InterectiveObjects.OpenDoorShattle = false;
            InterectiveObjects.UnvisibleStationIN = false;
            ScorePlayer = 0;
        }
    }

    private void Update()
    {
        // Order matters: movement and proximity come first, then the click uses the previous
        // frame's target, then the raycast picks this frame's target.
        MovePlayer();

        DetectDistanceToObjectsMission(Missions.NumberMission);
        DetectDistanceToFood();

        ListenerClicks();

        // The previous hit is passed in but overwritten by the new raycast.
        _HitCamera = GetRaycastFromTargetGUI(_HitCamera, transform);

        DetectTargetObject(_HitCamera);

        // Moving 650 units or more from Loca loses the level, once, while the game runs.
        DetectDistance(650);

        // In the game state the sound sources follow the mission number and the sound setting
        // every frame; any other menu state mutes both.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game)
        {
            // F clears _AnyKeyDown without any other effect.
            if (Input.GetKeyDown(KeyCode.F))
            {
                _AnyKeyDown = false;
            }
            if (Missions.NumberMission <= 7)
            {
                if (UserSettings.SoundEnabled)
                {
                    StationSound.enabled = true;
                }
                else
                {
                    StationSound.enabled = false;
                }
                _PlayerSound.enabled = false;
            }

            if (Missions.NumberMission >= 8)
            {

                StationSound.enabled = false;
                if (UserSettings.SoundEnabled)
                    _PlayerSound.enabled = true;
                else
                    _PlayerSound.enabled = false;
            }

        }
        else
        {
            StationSound.enabled = false;
            _PlayerSound.enabled = false;
        }
        // Runs on the first frame only: pauses and resumes the game menu once, then clears the
        // flag.
        if (joyEnDis)
        {
            NGameMenu.Instance.OnPauseButton_Click();
            NGameMenu.Instance.OnPlayBackButton_Click();
            joyEnDis = false;
        }
    }

    /// <summary>
    /// Turns stick input into a force, drains the active resource and caps the speed.
    /// </summary>
    private void MovePlayer()
    {
        float _HorAxis = NJoy.GetAxis(NJoy.AxisNameX);
        float _VertAxis = NJoy.GetAxis(NJoy.AxisNameY);

        float _CountVerAxis = 0;

        // Vertical part of the player's facing: 0 when level, ±1 when looking straight up or down.
        float _DirY = transform.TransformDirection(Vector3.forward).y;

        // Uses the stick's magnitude, so pushing either way climbs toward the facing. Facing 30°
        // up gives DirY 0.5, and full stick gives 0.5 / 1.5 ≈ 0.333 vertical.
        if (Mathf.Abs(_DirY) >= 0.00015f)
        {
            _CountVerAxis = _DirY * Mathf.Abs(_VertAxis) / 1.5f;
        }

        // Nearly vertical facing uses the signed stick for up and down and drops forward motion.
        // DirY 0.95 with stick −1 gives −0.633.
        if (_DirY <= -0.9 || _DirY >= 0.9)
        {
            _CountVerAxis = _DirY * _VertAxis / 1.5f;
            _VertAxis = 0;
        }

        // Only the first movement latches the flag; in the steep case only horizontal input can
        // set it, since forward input was zeroed.
        if (!_AnyKeyDown)
        {
            _AnyKeyDown = _HorAxis != 0.0f || _VertAxis != 0.0f;
        }

        Vector3 direction = new Vector3(_HorAxis, _CountVerAxis, _VertAxis);

        // Rotates the input by the camera's yaw, so stick forward means camera forward on the
        // horizontal plane; the vertical part is unchanged.
        direction = Quaternion.AngleAxis(Camera.main.transform.eulerAngles.y, Vector3.up) * direction;

        // Normalized direction gives a constant force Acceleretion; a zero vector normalizes to
        // zero, so no input adds no force.
        GetComponent<Rigidbody>().AddForce(direction.normalized * Acceleretion);
        if (HasStamina == true)
        {
            // Forward input takes precedence over sideways. Vertical 0.4 with horizontal 1 drains
            // 0.4 × 0.005 = 0.002 this frame.
            CountMinus = (_VertAxis != 0.0f ? Mathf.Abs(_VertAxis * COEF_MINUS) : (_HorAxis != 0.0f ? Mathf.Abs(_HorAxis * COEF_MINUS) : 0.0f));
            StaminaPlayer -= CountMinus;
        }
        if (HasFuell == true)
        {
            CountMinusFuell = (_VertAxis != 0.0f ? Mathf.Abs(_VertAxis * COEF_MINUS_FUELL) : (_HorAxis != 0.0f ? Mathf.Abs(_HorAxis * COEF_MINUS_FUELL) : 0.0f));           
            FuellPlayer -= CountMinusFuell;
        }

        // Keeps direction but rescales the length: velocity (12, 0, 16) of length 20 with MaxSpeed
        // 10 becomes (6, 0, 8).
        Vector3 _UpdateSpeedVector = GetComponent<Rigidbody>().velocity;
        if (_UpdateSpeedVector.magnitude > MaxSpeed)
        {
            _UpdateSpeedVector = _UpdateSpeedVector.normalized * MaxSpeed;
            GetComponent<Rigidbody>().velocity = _UpdateSpeedVector;
        }
    }

    //телефон кнопки "повторить" и "использовать"
    public void ClickMobilePress()
    {
        // Progress accrues only while pressed; a release resets it on the next frame with a
        // mission target.
        PressClickiOS = true;
        RealeseClickiOS = false;
    }

    /// <summary>
    /// Also called by ListenerClicks when a hold completes, so the button must be pressed again for
    /// the next object.
    /// </summary>
    public void ClickMobileRelease()
    {
        PressClickiOS = false;
        RealeseClickiOS = true;
    }

    // обработчик нажатия по объекту и взятия еды.
    private void ListenerClicks()
    {
        // Mission holds only act while a mission object was targeted in the previous frame.
        if (OnTargetObjectMission == true)
        {
            //телефон
            if (PressClickiOS)
            {
                // Grows by 0.5 per second. A hold of 2 seconds reaches 1, unless losing the target
                // resets it first.
                AmountRepair += Time.deltaTime * COEF_AMOUNT;
                ClickUse = true;

                if (AmountRepair >= 1)
                {

                    ClickUse = false;
                    //телефон
                    ClickMobileRelease();
                    AmountRepair = 0;
                    OnTargetObjectMission = false;
                    _AnyKeyDown = false;
                    // A mission with more than one subtask counts objects one by one; a
                    // single-subtask mission completes at once in the else branch.
                    if (Missions.DataForMission[Missions.NumberMission].CountCompleteSubtasks != 1)
                    {
                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "устранить неполадки в проводке")
                        {
                            // The cable part index is the number of subtasks done before this one:
                            // 0 for the first, 1 for the second.
                            InterectiveObjects.Inst.SetStatusCabel_Parts(true, CountComplSubtasks);
                        }
                        CountComplSubtasks++;
                        ScorePlayer += COEF_SCORE_SUBTASK;
                        // Hides the repaired object so the ray can no longer pick it.
                        Missions.DataForMission[Missions.NumberMission].ObjectsMission[NumberTargetObject].SetActive(false);
                        // Saved every subtask; Start reads this count from mission 10 on to decide
                        // the shuttle state.
                        PlayerPrefsController.SaveCountSubrasks(PlayerPrefsController.KeyPrefsCountSubtasks, CountComplSubtasks);
                        SoundPlayer.Instance.Play(_MissionCompl);

                        // The last subtask completes the mission: it saves the position, advances
                        // the mission, resets the counter, adds 15 and saves progress. With 3
                        // subtasks this runs on the third.
                        if (Missions.DataForMission[Missions.NumberMission].CountCompleteSubtasks == CountComplSubtasks)
                        {
                            if(Missions.DataForMission[Missions.NumberMission].DescriptionMission == "найти поломки обшивки и устранить")
                            {
                                InterectiveObjects.PlayAnimationShattle = true;
                            }
                            PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerX, transform.localPosition.x);
                            PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerY, transform.localPosition.y);
                            PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerZ, transform.localPosition.z);
                            MissionCompleate = true;
                            // The saved mission number is already incremented, so a resume starts
                            // at the next mission.
                            Missions.NumberMission++;
                            CountComplSubtasks = 0;
                            ScorePlayer += COEF_SCORE;
                            PlayerPrefsController.SavePositionMission(PlayerPrefsController.KeyPrefsMissions, Missions.NumberMission);
                            PlayerPrefsController.SaveTimerMission(PlayerPrefsController.KeyPrefsTimer, Mathf.RoundToInt(Missions.TimeMission));
                            PlayerPrefsController.SaveDifficultyMission(PlayerPrefsController.KeyPrefsDifficulty, Missions.DifficultyMission);
                            PlayerPrefsController.SaveStaminaPlayer(PlayerPrefsController.KeyPrefsStamina, StaminaPlayer);
                            PlayerPrefsController.SaveFuellPlayer(PlayerPrefsController.KeyPrefsFuell, FuellPlayer);
                        }
                        // Score is saved after every subtask, including the one that completes the
                        // mission.
                        PlayerPrefsController.SaveScore(PlayerPrefsController.KeyPrefsScore, ScorePlayer);
                    }
                    else
                    {
                        // Single-subtask missions: each description adds its own sound and door or
                        // cable effect before the common completion below.
                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "найти инструмент")
                        {
                            SoundPlayer.Instance.Play(_MissionCompl);
                        }
                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "панель управления включить на станции")
                        {
                            SoundPlayer.Instance.Play(PanelControllAccess);
                        }
                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "включить повторно панель управления")
                        {
                            SoundPlayer.Instance.Play(PanelControllAccess);
                            InterectiveObjects.Inst.SetStatusCabel_Parts(true, CountComplSubtasks);
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "подключить панель управления")
                        {
                            SoundPlayer.Instance.Play(PanelControllAccess);
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "устранить неполадки в проводке_!")
                        {
                            Missions.DataForMission[Missions.NumberMission].ObjectsMission[NumberTargetObject].SetActive(false);
                            InterectiveObjects.Inst.SetStatusCabel(true);
                            SoundPlayer.Instance.Play(_MissionCompl);
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "через панель управления открыть люк")
                        {
                            SoundPlayer.Instance.Play(PanelControllAccess);
                            InterectiveObjects.OpenDoorIN = true;
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "через панель управления закрыть люк")
                        {
                            InterectiveObjects.OpenDoorIN = false;
                            SoundPlayer.Instance.Play(Scafander);
                            StationSound.enabled = false;
                            if (UserSettings.SoundEnabled)
                                _PlayerSound.enabled = true;
                            else
                                _PlayerSound.enabled = false;
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "выйти в открытый космос")
                        {
                            InterectiveObjects.OpenDoorOUT = true;
                            HasFuell = true;
                            HasStamina = false;
                            SoundPlayer.Instance.Play(_MissionCompl);
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "закрыть за собой люк")
                        {
                            InterectiveObjects.OpenDoorOUT = false;
                            InterectiveObjects.UnvisibleStationIN = true;
                            SoundPlayer.Instance.Play(_MissionCompl);
                        }

                        if (Missions.DataForMission[Missions.NumberMission].DescriptionMission == "открыть дверь шаттла")
                        {
                            InterectiveObjects.OpenDoorShattle = true;
                            InterectiveObjects.RunSputnik = true;
                            SoundPlayer.Instance.Play(_MissionCompl);
                        }

                        // Completion is skipped while OpenDoorShattle is set, so the shuttle-door
                        // mission, which sets it just above, does not advance here.
                        if (!InterectiveObjects.OpenDoorShattle)
                        {
                            PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerX, transform.localPosition.x);
                            PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerY, transform.localPosition.y);
                            PlayerPrefsController.SavePositionPlayer(PlayerPrefsController.KeyPrefsPosPlayerZ, transform.localPosition.z);
                            MissionCompleate = true;
                            Missions.NumberMission++;
                            CountComplSubtasks = 0;
                            ScorePlayer += COEF_SCORE;
                            PlayerPrefsController.SaveScore(PlayerPrefsController.KeyPrefsScore, ScorePlayer);
                            PlayerPrefsController.SavePositionMission(PlayerPrefsController.KeyPrefsMissions, Missions.NumberMission);
                            PlayerPrefsController.SaveTimerMission(PlayerPrefsController.KeyPrefsTimer, Mathf.RoundToInt(Missions.TimeMission));
                            PlayerPrefsController.SaveDifficultyMission(PlayerPrefsController.KeyPrefsDifficulty, Missions.DifficultyMission);
                            PlayerPrefsController.SaveStaminaPlayer(PlayerPrefsController.KeyPrefsStamina, StaminaPlayer);
                            PlayerPrefsController.SaveFuellPlayer(PlayerPrefsController.KeyPrefsFuell, FuellPlayer);
                        }
                    }
                }
            }
            else if (RealeseClickiOS)
            {
                // Releasing the button drops any partial progress.
                AmountRepair = 0;
                ClickUse = false;
            }
        }
        else
        {
            // With no mission target, the completion flag lasts only until this frame.
            MissionCompleate = false;
        }

        if (OnTargetObjectFood != null)
        {
            bool isClickDownKeyP = false;
            //телефон:
            bool isClickUpKeyP = false;
            if (isClickDownKeyP == true)
            {
                AmountRepair += Time.deltaTime * COEF_AMOUNT;
                if (AmountRepair >= 1)
                {
                    DestroyObject(OnTargetObjectFood);
                    ListFoods.Remove(OnTargetObjectFood);
                    isClickDownKeyP = false;
                    ClickUse = true;
                    ListFindFoods.Clear();
                    AmountRepair = 0;
                    OnTargetObjectFood = null;
                    StaminaPlayer += 10;
                }
            }
            else if (isClickUpKeyP)//телефон     
            {
                AmountRepair = 0;
            }
        }
        else if (!OnTargetObjectMission)
        {
            // With neither a food nor a mission target, progress is dropped, so a hold must stay
            // on one target.
            AmountRepair = 0;
        }
    }

    /// <summary>
    /// Leaves ListObjMission unchanged when Missions.Inst is absent.
    /// </summary>
    private void FillObjectsMission()
    {
        if (Missions.Inst != null)
        {
            ListObjMission = Missions.Inst.GetListObjectMission();
        }
    }

    /// <summary>
    /// Leaves ListFoods unchanged when FoodForPlayer.Inst is absent, and Update needs it set.
    /// </summary>
    private void FillFoods()
    {
        if (FoodForPlayer.Inst != null)
        {
            ListFoods = FoodForPlayer.Inst.GetListFoods();
        }
    }

    /// <summary>
    /// Mission objects take precedence: food is checked only when no mission object matches the
    /// hit. Matching is by GameObject name, so objects sharing a name resolve to the first index.
    /// </summary>
    private void DetectTargetObject(RaycastHit hit_)
    {
        // A target counts only while it is in range and under the ray this frame.
        OnTargetObjectMission = false;
        if (hit_.transform != null)
        {
            if (HasFindObjectMission == true)
            {
                // Stops at the first name match.
                for (int i = 0; i < Missions.DataForMission[Missions.NumberMission].CountCompleteSubtasks; i++)
                {
                    // Needs HasFindObjectMission from this frame's proximity check.
                    if (hit_.transform.name == Missions.DataForMission[Missions.NumberMission].ObjectsMission[i].name)
                    {
                        NumberTargetObject = i;
                        OnTargetObjectMission = true;
                        return;
                    }
                    else
                    {
                        OnTargetObjectMission = false;
                    }
                }
            }

            // Food is considered only while one is within 8 units.
            if (HasFindFood == true)
            {
                for (int i = 0; i < ListFindFoods.Count; i++)
                {
                    if (hit_.transform.name == ListFindFoods[i].name)
                    {
                        OnTargetObjectFood = ListFindFoods[i];
                        return;
                    }
                    else
                    {
                        OnTargetObjectFood = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets HasFindObjectMission when any current-mission object is within 14 world units, stopping
    /// at the first one in range.
    /// </summary>
    private void DetectDistanceToObjectsMission(int index_)
    {
        for (int i = 0; i < Missions.DataForMission[Missions.NumberMission].CountCompleteSubtasks; i++)
        {
            float Dist = Vector3.Distance(Missions.DataForMission[Missions.NumberMission].ObjectsMission[i].transform.position, (gameObject.transform.position));

            if (Dist <= 14.0f)// найден объект для выполнения задания
            {
                HasFindObjectMission = true;
                return;
            }
            else
            {
                HasFindObjectMission = false;
            }
        }
    }

    /// <summary>
    /// Adds the first food within 8 units to ListFindFoods and stops; otherwise the flag ends false
    /// from the last food checked.
    /// </summary>
    private void DetectDistanceToFood()
    {
        foreach (GameObject _Food in ListFoods)
        {
            float Distance = Vector3.Distance(_Food.transform.position, (gameObject.transform.position));
            if (Distance <= 8.0f)
            {
                HasFindFood = true;
                ListFindFoods.Add(_Food);
                return;
            }
            else
            {
                HasFindFood = false;
            }
        }

        // Clears the flag when ListFoods is empty and nothing has been collected.
        if (ListFindFoods.Count == 0)
        {
            HasFindFood = false;
        }
    }

    private void DetectDistance(int distance_)
    {
        // Only checked in the game state; losing calls OnLost, plays the lose clip and logs
        // analytics.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Game && Vector3.Distance(transform.position, Loca.transform.position) >= distance_)
        {
            SoundPlayer.Instance.Play(_Lose);
            NGameMenu.Instance.OnLost();
            Dictionary<string, string> dictLose = new Dictionary<string, string>();
            dictLose.Add("data", "some_data");
            AnalytiAll.EventManager.LogEvent("Level_lose", dictLose);
            // The score goes into the event name, for example "Score.45".
            AnalytiAll.EventManager.LogEvent("Score." + ScorePlayer, dictLose);
        }
    }

    /// <summary>
    /// The incoming hit is discarded; the out parameter of Physics.Raycast replaces it and the
    /// result goes to DetectTargetObject.
    /// </summary>
    private RaycastHit GetRaycastFromTargetGUI(RaycastHit hit_, Transform obj)
    {
        // Casts along the player's forward axis; on a miss the hit is empty.
        Physics.Raycast(obj.position, obj.forward, out hit_);
        return hit_;
    }
}
