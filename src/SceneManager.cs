using UnityEngine;

// Loads scenes by name and shows a loading indication while a load is pending.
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

    // Shown from a QUICK_LOAD request until HideAll.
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

    // UNLOAD_CURRENT replaces the current scene: everything not kept across loads is destroyed.
    public void GotoScene(LoadingIndication indication, LoadingMode mode, string sceneName)
    {
        if (indication == LoadingIndication.QUICK_LOAD)
        {
            _quickLoadIndicator.SetActiveRecursively(true);
        }
        _loadingSceneName = sceneName;
        Application.LoadLevel(sceneName);
    }

    // True while a requested scene has not been loaded yet.
    public bool IsLoadingScene()
    {
        return _loadingSceneName != null && Application.loadedLevelName != _loadingSceneName;
    }

    // True while a load is still pending (the game skips its update then). Once the requested
    // scene is in, the request is cleared and this answers false.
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
