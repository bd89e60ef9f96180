using UnityEngine;

// One drop-down entry of the store filter: its panel (slid in and out), button and label.
public class StoreFilterHandle : MonoBehaviour
{
    public UIPanel Panel;
    public UIButton FilterButton;
    public SpriteText _categoryName;

    // Shows the category's name and names the entry after its id, so "tap Filter_ID" reaches the
    // entry that currently holds that category.
    public void SetInfo(StoreCategoryData categoryData)
    {
        _categoryName.Text = categoryData.CategoryName;
        gameObject.name = "Filter_" + categoryData.CategoryId;
    }
}
