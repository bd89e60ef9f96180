/*
 * Fills a featured-mission panel with a task's title and description and places the task's
 * thumbnail prefab under its anchor, destroying previously created icons first so repeated calls
 * do not stack them.
 */
using UnityEngine;

public class FeaturedMissionController : MonoBehaviour
{
    public SpriteText _title;
    public SpriteText _description;
    public SpriteText _rewardText;
    public Transform _anchorRewardIcon;
    public Transform _anchorTaskIcon;
    private GameObject _rewardIcon;
    private GameObject _taskIcon;

    public void DestroyIcon()
    {
        Destroy(_rewardIcon);
        Destroy(_taskIcon);
    }

    public void SetFeaturedMissionInfo(TaskData data)
    {
        DestroyIcon();
        _title.Text = data.Title;
        _description.Text = data.Description;
        // The reward count shown is fixed and does not come from the task data.
        _rewardText.Text = "X 1";

        GameObject iconObj = null;

        if (data.ThumbPrefabOne != null)
        {
            iconObj = Instantiate(data.ThumbPrefabOne) as GameObject;
            // Parenting first and then zeroing the local position centers the icon on the anchor.
            iconObj.transform.parent = _anchorTaskIcon;
            iconObj.transform.localPosition = Vector3.zero;

            _taskIcon = iconObj;
        }        
    }
}
