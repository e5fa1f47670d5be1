using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Levels open through the "loading" scene; the loader there opens the level asked for.
/// </summary>
public class CustomLevelLoader : MonoBehaviour
{
    public static CustomLevelLoader Instance;

    static string nextLevel;

    bool bannerChecked;

    void Awake()
    {
        Instance = this;
    }

    public static void LoadLevel(string name)
    {
        nextLevel = name;
        SceneManager.LoadScene("loading");
    }

    public void Load()
    {
        // Nothing asked (the first start): the menu
        string level = string.IsNullOrEmpty(nextLevel) ? "menu" : nextLevel;
        nextLevel = null;
        SceneManager.LoadScene(level);
    }

    void Update()
    {
        if (bannerChecked)
        {
            return;
        }
        bannerChecked = true;

        // A showing banner calls Load itself once the ad is over or removed
        BannerController banner = BannerController.Instance;
        if (!banner || !banner.bannerPanel.activeInHierarchy)
        {
            Load();
        }
    }
}
