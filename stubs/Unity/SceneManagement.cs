// Stand-in for the Unity engine: SceneManagement (scenes are builders registered by the host).
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    public static void Register(string name, System.Action build) { Engine.scenes[name] = build; }
}
