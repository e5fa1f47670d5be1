using UnityEngine;

/// <summary>
/// The desktop main menu.
/// </summary>
public class MacMainMenu : MonoBehaviour
{
    public enum enMenuState
    {
        normal,
        difficulty
    }

    public static MacMainMenu Instance;

    public bool HasDifficulty;
    public GameObject DifficultyPanel;

    enMenuState state;

    public enMenuState MacMenuState
    {
        get { return state; }
        set
        {
            state = value;
            DifficultyPanel.SetActive(value == enMenuState.difficulty);
        }
    }

    void Awake()
    {
        Instance = this;
        MacMenuState = enMenuState.normal;
    }

    // A tap on the open difficulty panel plays at the chosen difficulty
    public void OnPlayTap()
    {
        if (HasDifficulty && state != enMenuState.difficulty)
        {
            MacMenuState = enMenuState.difficulty;
        }
        else
        {
            CustomLevelLoader.LoadLevel("game");
        }
    }
}
