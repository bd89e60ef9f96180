using UnityEngine;

/// <summary>
/// Loads scenes by name and shows a loading indication while a load is pending.
/// </summary>
public class SceneManager : MonoBehaviour
{
    public enum LoadingIndication
    {
        QUICK_LOAD
    }

    public enum LoadingMode
    {
        UNLOAD_CURRENT
    }

    private static SceneManager _instance;

    /// <summary>
    /// Shown from a QUICK_LOAD request until HideAll.
    /// </summary>
    public GameObject _quickLoadIndicator;

    private string _loadingSceneName;

    public static SceneManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(SceneManager)) as SceneManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        _quickLoadIndicator.SetActiveRecursively(false);
    }

    /// <summary>
    /// UNLOAD_CURRENT replaces the current scene: everything not kept across loads is destroyed.
    /// </summary>
    public void GotoScene(LoadingIndication indication, LoadingMode mode, string sceneName)
    {
        if (indication == LoadingIndication.QUICK_LOAD)
        {
            _quickLoadIndicator.SetActiveRecursively(true);
        }
        _loadingSceneName = sceneName;
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// True while a requested scene has not been loaded yet.
    /// </summary>
    public bool IsLoadingScene()
    {
        return _loadingSceneName != null && Application.loadedLevelName != _loadingSceneName;
    }

    /// <summary>
    /// True while a load is still pending (the game skips its update then). Once the requested
    /// scene is in, the request is cleared and this answers false.
    /// </summary>
    public bool CheckSceneLoaded()
    {
        if (_loadingSceneName != null && Application.loadedLevelName == _loadingSceneName)
        {
            _loadingSceneName = null;
        }
        return _loadingSceneName != null;
    }

    public void HideAll()
    {
        _quickLoadIndicator.SetActiveRecursively(false);
    }
}
