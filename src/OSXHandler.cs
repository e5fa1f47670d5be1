using UnityEngine;

/// <summary>
/// Keeps one persistent instance, on macOS players only; the label color has alpha 0, so it draws
/// fully transparent.
/// </summary>
public class OSXHandler : MonoBehaviour
{

    public static OSXHandler Instance;

    GUIStyle style;
    string text = "OS X Build";
    Rect rect = new Rect(0, 0, 100, 100);
    Color color = new Color(0, 0, 0, 0f);

    void Awake()
    {
        // On any other platform the whole object is removed.
        if (Application.platform != RuntimePlatform.OSXPlayer) Destroy(gameObject);   // весь код для этого MonoBehaviour отключен	
        else if (Instance == null)    // Instance не определен
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);  // Наш MonoBehaviour никогда не будет уничтожен
            transform.parent = null;        // Для правильной функции DontDestroyOnLoad необходимо, чтобы объект был прикреплен к GameObject верхнего уровня HierarchyPanel
            style = new GUIStyle();
            style.normal.textColor = color;
        }
        else
        {        // Если объект уже существует в данной сцене
            Destroy(gameObject);    // Этот новый объект автоматически отключается
        }
    }

    void OnGUI()
    {
        GUI.Label(rect, text, style);
    }
}
