/*
 * Switches the game scene between play, pause, loss and win by showing exactly one of four panels;
 * Awake publishes the instance and starts in play, and the pause handlers also stop and restart
 * game time.
 */
using UnityEngine;

/// <summary>
/// The game scene's menu: one panel per state.
/// </summary>
public class NGameMenu : MonoBehaviour
{
    public enum NGameMenuState
    {
        Normal,
        /// <summary>
        /// Game is an alias of Normal, both 0, so either name selects the game panel.
        /// </summary>
        Game = Normal,
        Pause,
        Loss,
        Win
    }

    public static NGameMenu Instance;

    public GameObject GamePanel;
    public GameObject PausePanel;
    public GameObject LossPanel;
    public GameObject WinPanel;

    public NGameMenuState State { get; private set; }

    void Awake()
    {
        Instance = this;
        SetState(NGameMenuState.Game);
    }

    public void OnPauseButton_Click()
    {
        SetState(NGameMenuState.Pause);
        // Only the pause handlers change timeScale; OnLost and OnWon leave time running.
        Time.timeScale = 0f;
    }

    public void OnPlayBackButton_Click()
    {
        SetState(NGameMenuState.Game);
        Time.timeScale = 1f;
    }

    public void OnLost()
    {
        SetState(NGameMenuState.Loss);
    }

    public void OnWon()
    {
        SetState(NGameMenuState.Win);
    }

    void SetState(NGameMenuState state)
    {
        State = state;
        GamePanel.SetActive(state == NGameMenuState.Game);
        PausePanel.SetActive(state == NGameMenuState.Pause);
        LossPanel.SetActive(state == NGameMenuState.Loss);
        WinPanel.SetActive(state == NGameMenuState.Win);
    }
}
