/*
 * Publishes the main-menu instance and hides the level-select panel at start; on Play it either
 * opens that panel or loads the game scene directly, as HasSelectLevelMenu says.
 */
using UnityEngine;

/// <summary>
/// The iOS main menu.
/// </summary>
public class NMenu : MonoBehaviour
{
    public enum NMenuState
    {
        Normal,
        SelectLevel
    }

    public static NMenu Instance;

    public bool HasSelectLevelMenu;
    public GameObject SelectLevelPanel;

    void Awake()
    {
        Instance = this;
        SetState(NMenuState.Normal);
    }

    /// <summary>
    /// Nothing is stored; Normal only hides the panel.
    /// </summary>
    public void SetState(NMenuState state)
    {
        SelectLevelPanel.SetActive(state == NMenuState.SelectLevel);
    }

    public void OnPlayButton_Click()
    {
        if (HasSelectLevelMenu)
        {
            SetState(NMenuState.SelectLevel);
        }
        else
        {
            CustomLevelLoader.LoadLevel("game");
        }
    }
}
