/*
 * Shows a floating reward marker over a world point. BornPos maps that point from the main camera
 * onto the UI camera, and Start brings in the panel, plays a sound and starts the InvokeSequencer
 * on this script. GenerateReward maps the marker back to world space, spawns the loot UI there and
 * despawns itself. At quality level 0 the sprite is hidden and the panel steps are skipped.
 */
using ArrayExtension;
using UnityEngine;

public class PerfectUI : MonoBehaviour 
{
	public SfxPlayer _sfx;
	
	private LootData _loot;
	private Vector3 _bornPos;
	
	private UIPanel _panel;
	private InvokeSequencer _isq;
	
	private Camera _mainCamera;
	private Camera _uiCamera;
	
	public Vector3 BornPos
	{
		get
		{
			return _bornPos;
		}
		set
		{
			_bornPos = value;
			
			if (_mainCamera == null)
			{
				_mainCamera = Camera.mainCamera;
			}
			
			if (_uiCamera == null)
			{
				_uiCamera = UIManager.mainCamera;
			}
			
			if (_mainCamera == null || _uiCamera == null)
			{
				return;
			}
			
			// Viewport coordinates carry the point between the cameras, with z fixed at 699.5 in
			// front of the UI camera; if either camera is missing, the point is stored but the
			// marker does not move.
			Vector3 viewportPoint = _mainCamera.WorldToViewportPoint(_bornPos);
			viewportPoint.z = 699.5f;
			
			transform.position = _uiCamera.ViewportToWorldPoint(viewportPoint);
		}
	}
	
	public LootData Loot
	{
		get
		{
			return _loot;
		}
		set
		{
			_loot = value;
		}
	}
	
    void Awake()
    {
        if (QualitySettings.GetQualityLevel() == 0)
        {            
            GetComponent<SpriteRoot>().Hide(true);
        }
    }
    
	// Use this for initialization
	void Start () 
	{
		_isq = gameObject.GetComponent<InvokeSequencer>();
		_isq.scriptWithMethodToInvoke = this;
		
        if (QualitySettings.GetQualityLevel() > 0)
        {
    		_panel = gameObject.GetComponent<UIPanel>();
    		_panel.BringIn();
        }

		_isq.StartInvoke();
		
		_sfx.Play();
	}
	
	void DismissPanel()
	{
        if (QualitySettings.GetQualityLevel() > 0)
        {
		    _panel.Dismiss();
        }
	}
	
	void GenerateReward()
	{
		// Needs both cameras, which were cached when BornPos was set.
		Vector3 viewportPoint = _uiCamera.WorldToViewportPoint(transform.position);
		viewportPoint.z = 699.5f;
		
		Vector3 worldPos = _mainCamera.ViewportToWorldPoint(viewportPoint);
		
		gameObject.SetActiveRecursively(false);
		
		LootManager.Instance.CreateOneLootUI(worldPos, _loot);
		
		Spawner.Destroy(gameObject);
	}
}
