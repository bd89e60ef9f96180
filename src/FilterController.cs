/*
 * Builds a drop-down list of store category filters and opens or closes it one panel at a time.
 * CreateFilters spawns a StoreFilterHandle for every category except the last, stacks them
 * downward and presets each panel's slide-in and slide-out animations. ShowFilter toggles between
 * StartShowTransition, which chains panels from first to last, and StartHideTransition, which
 * chains them from last to first. While a chain runs, _transitionFinished is false and taps that
 * would toggle or select are ignored. Choosing a filter closes the list, relabels the handles
 * through SetCurrentFilterName and raises EventFilterSelected with the category id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FilterController : MonoBehaviour
{
    public GameObject _filterAnchor;
    public GameObject _filterPrefab;
    public GameObject _filterBg;
    public SpriteText _currentFilterName;

    public SpriteText CurrentFilterName
    {
        get { return _currentFilterName; }
    }
    
    /// <summary>
    /// Raised with the CategoryId of the tapped filter after the list has started closing; when
    /// left null, nothing is raised.
    /// </summary>
    public Action<string> EventFilterSelected;
    
    /// <summary>
    /// True while the list is open or opening; only ShowFilter flips it, and only when no chain is
    /// running.
    /// </summary>
    private bool _isShowingFilter;
    private List<StoreFilterHandle> _filters = new List<StoreFilterHandle>();

    /// <summary>
    /// Index of the panel whose transition is running; it counts up during show and down during
    /// hide.
    /// </summary>
    private int _indexTransition;
    /// <summary>
    /// False from the start of a show or hide chain until its last panel finishes; ShowFilter,
    /// OnFilterInput and OnBgInput all check it.
    /// </summary>
    private bool _transitionFinished;

    private StoreCategoryData[] _storeCategoryData;
    public StoreCategoryData[] StoreCateGoryData {
        get {
            return _storeCategoryData;
        }
    }

    public UIButton _filterBgButton;
    public UIButton _featureButton;

    void Awake()
    {
        // The background tap catcher stays off until the list opens, so it cannot swallow taps
        // while the list is closed.
        _filterBgButton.transform.collider.enabled = false;
        _transitionFinished = true;
    }

    /// <summary>
    /// Handles are created for indices 0 to Length-2 only, so 4 categories give 3 handles.
    /// SetCurrentFilterName later refills those same slots with every category except the current
    /// one. A second call adds more handles and more input delegates.
    /// </summary>
    public void CreateFilters(StoreCategoryData[] categoryDatas)
    {
        float tempDelay = 0f;
        float tempDuration = 0.01f;
        float tempStartPosY = 0f;
        float tempPosZ = 1f;

        // Dismiss delays count down from here. With 4 categories they are 0.03, 0.02 and 0.01,
        // while bring-in delays count up as 0, 0.01 and 0.02.
        float tempShowTransitionDelay = tempDuration * (categoryDatas.GetLength(0) - 1);

	_storeCategoryData = categoryDatas;

        for (int i = 0; i < categoryDatas.GetLength(0) - 1; i++)
        {
            GameObject tempGo = Instantiate(_filterPrefab) as GameObject;
            StoreFilterHandle tempStoreFilterHandle = tempGo.GetComponent<StoreFilterHandle>();

            tempGo.name = categoryDatas[i].CategoryId;
			
            tempStoreFilterHandle.SetInfo(categoryDatas[i]);
            Utils.SetParent(tempGo.transform, _filterAnchor.transform);
            _filters.Add(tempStoreFilterHandle);

            // The first handle's prefab position sets the column's top Y and the base depth
            // (prefab Z plus 1); later handles step from these values.
            if (i == 0)
            {
                tempStartPosY = tempGo.transform.localPosition.y;
                tempPosZ = tempPosZ + tempGo.transform.localPosition.z;
            }

            // Each panel sits at the anchor origin and only its transitions carry the Y offset; Z
            // grows by 0.05 per handle so the panels layer.
            tempGo.transform.localPosition = new Vector3(0f, 0f, tempPosZ);
            SetBringInTransition(tempStoreFilterHandle.Panel,
                tempDelay, tempDuration, tempPosZ, tempStartPosY, tempStartPosY - tempStoreFilterHandle.FilterButton.height);

            SetDismissTransition(tempStoreFilterHandle.Panel,
                tempShowTransitionDelay, tempDuration, tempPosZ, tempStartPosY, tempStartPosY - tempStoreFilterHandle.FilterButton.height);

            tempStoreFilterHandle.FilterButton.Data = categoryDatas[i];
            tempStoreFilterHandle.FilterButton.AddInputDelegate(OnFilterInput);

            // The next handle starts one button height lower, so handle k slides from the top
            // minus k heights to the top minus k+1 heights.
            tempStartPosY -= tempStoreFilterHandle.FilterButton.height;

            tempDelay += tempDuration;
            tempShowTransitionDelay -= tempDuration;
            tempPosZ += 0.05f;
        }

        if (_featureButton != null)
        {
            // The feature button reaches ShowFilter by its method name, so renaming that method
            // breaks the toggle.
            _featureButton.scriptWithMethodToInvoke = this;
            _featureButton.methodToInvoke = "ShowFilter";
        }

        _filterBgButton.AddInputDelegate(OnBgInput);
    }

    /// <summary>
    /// Overwrites the first animation of transition entry 0, which StartShowTransition triggers
    /// with BringInForward. It becomes a FromTo slide from startPosY to endPosY at a fixed depth.
    /// </summary>
    void SetBringInTransition(UIPanel panel, float delay, float duration, float posZ, float startPosY, float endPosY)
    {
        EZTransitionList tempBringInTransitionList = panel.Transitions;

        tempBringInTransitionList.list[0].animParams[0].mode = EZAnimation.ANIM_MODE.FromTo;
        tempBringInTransitionList.list[0].animParams[0].delay = delay;
        tempBringInTransitionList.list[0].animParams[0].duration = duration;
        tempBringInTransitionList.list[0].animParams[0].vec = new Vector3(0, startPosY, posZ);
        tempBringInTransitionList.list[0].animParams[0].vec2 = new Vector3(0, endPosY, posZ);
    }

    /// <summary>
    /// Overwrites transition entry 2, which StartHideTransition triggers with DismissForward, so
    /// the panel slides from its open Y (endPosY) back to 0; startPosY is not read.
    /// </summary>
    void SetDismissTransition(UIPanel panel, float delay, float duration, float posZ, float startPosY, float endPosY)
    {
        EZTransitionList tempDismissTransitionList = panel.Transitions;

        tempDismissTransitionList.list[2].animParams[0].mode = EZAnimation.ANIM_MODE.FromTo;
		tempDismissTransitionList.list[2].animParams[0].delay = delay;
        tempDismissTransitionList.list[2].animParams[0].duration = duration;
        tempDismissTransitionList.list[2].animParams[0].vec = new Vector3(0, endPosY, posZ);
        tempDismissTransitionList.list[2].animParams[0].vec2 = new Vector3(0, 0, posZ);
    }

    /// <summary>
    /// While a chain is running, the state is not flipped, but the tap sound still plays and the
    /// unchanged state is returned.
    /// </summary>
    public bool ShowFilter()
    {
        if (_transitionFinished)
        {
            if (_isShowingFilter)
            {
                StartHideTransition();
            }
            else
            {
                StartShowTransition();
            }

            _isShowingFilter = !_isShowingFilter;
        }
       
         
        StoreController.Instance.BtnTapSfx.Play();
        return _isShowingFilter;
    }

    public void StartShowTransition()
    {
        _transitionFinished = false;

        _filterBgButton.transform.collider.enabled = true;

        _indexTransition = 0;
        // The temporary delegate fires when this panel's transition ends and starts the next one,
        // so panels open strictly in sequence.
        _filters[_indexTransition].Panel.AddTempTransitionDelegate(StartNextFilterTransition);
        _filters[_indexTransition].Panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }

    public void StartHideTransition()
    {
        _transitionFinished = false;

        _indexTransition = _filters.Count - 1;
        _filters[_indexTransition].Panel.AddTempTransitionDelegate(StartNextFilterTransitionDismiss);
        _filters[_indexTransition].Panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
        // Unlike the show path, the background collider and _filterBg are switched off at once
        // rather than when the chain ends.
        _filterBgButton.transform.collider.enabled = false;
        if(_filterBg) {
            _filterBg.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Transition-end callback for the show chain; after the last index it clears the busy flag
    /// instead of starting another panel.
    /// </summary>
    public void StartNextFilterTransition(UIPanelBase panel, EZTransition transition)
    {
            _indexTransition++;

            if (_indexTransition <= (_filters.Count - 1))
            {
                _filters[_indexTransition].Panel.AddTempTransitionDelegate(StartNextFilterTransition);
                _filters[_indexTransition].Panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
            }
            else
            {
                _transitionFinished = true;
            }
    }

    /// <summary>
    /// Mirror of StartNextFilterTransition for hiding; the chain stops once the index drops below
    /// 0.
    /// </summary>
    public void StartNextFilterTransitionDismiss(UIPanelBase panel, EZTransition transition)
    {
            _indexTransition--;

            if (_indexTransition >= 0)
            {
                _filters[_indexTransition].Panel.AddTempTransitionDelegate(StartNextFilterTransitionDismiss);
                _filters[_indexTransition].Panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
            }
            else
            {
                _transitionFinished = true;
            }
    }

    /// <summary>
    /// Walks all categories in order, skips any whose CategoryName equals filterName and writes
    /// each remaining one into the next handle slot. With categories A, B, C, D and filterName B,
    /// the slots receive A, C and D.
    /// </summary>
    public void SetCurrentFilterName(string filterName)
    {
        _currentFilterName.Text = filterName;

        int filterIndex = 0;
        foreach (StoreCategoryData categoryData in _storeCategoryData) {
            if(filterName == categoryData.CategoryName) {
                continue;
            }
            StoreFilterHandle tmpHandle = _filters[filterIndex].GetComponent<StoreFilterHandle>();
            tmpHandle.SetInfo(categoryData);
            tmpHandle.FilterButton.Data = categoryData;
            filterIndex++;
        }
    }

    public void OnFilterInput(ref POINTER_INFO ptr)
    {
        // Select Filter
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (_transitionFinished)
            {
                // This runs while the list is open, so it closes the list before the selection is
                // applied.
                ShowFilter();
                // This is the filter that was tapped
               
                StoreCategoryData selectedCategory = (StoreCategoryData)ptr.targetObj.Data;
				
                string currentFilterId = selectedCategory.CategoryId;
				
                // set it to the right filter name
                SetCurrentFilterName(selectedCategory.CategoryName);
                
                // Call event to refresh the item list
                if (EventFilterSelected != null)
                {
                    EventFilterSelected(currentFilterId);
                }
            }
            StoreController.Instance.BtnTapSfx.Play();
        }
    }

	/// <summary>
	/// Tapping the background closes an open list, but only when no chain is running.
	/// </summary>
	public void OnBgInput(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (_transitionFinished && _isShowingFilter)
            {
                ShowFilter();
            }
		}
	}
}
