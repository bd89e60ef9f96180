using UnityEngine;

/// <summary>
/// One drop-down entry of the store filter: its panel (slid in and out), button and label.
/// </summary>
public class StoreFilterHandle : MonoBehaviour
{
    public UIPanel Panel;
    public UIButton FilterButton;
    public SpriteText _categoryName;

    /// <summary>
    /// Shows the category's name and names the entry after its id, so "tap Filter_ID" reaches the
    /// entry that currently holds that category.
    /// </summary>
    public void SetInfo(StoreCategoryData categoryData)
    {
        _categoryName.Text = categoryData.CategoryName;
        gameObject.name = "Filter_" + categoryData.CategoryId;
    }
}
