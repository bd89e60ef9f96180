using System;

// A store category of the filter drop-down (src/Resources/StoreCategories.json).
[Serializable]
public class StoreCategoryData
{
    public string _categoryId;
    public string _categoryName;

    public string CategoryId
    {
        get { return _categoryId; }
    }

    public string CategoryName
    {
        get { return _categoryName; }
    }
}
