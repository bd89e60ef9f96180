using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// Every store entry of every item, and the store categories.
public class StoreDatabase : IEnumerable<StoreData>
{
    private List<StoreData> _storeDatas;
    private StoreCategoryData[] _categories;

    public StoreDatabase(List<StoreData> storeDatas)
    {
        _storeDatas = storeDatas;
        TextAsset categories = (TextAsset)Resources.Load("StoreCategories");
        _categories = JsonMapper.ToObject<StoreCategoryData[]>(categories.text);
    }

    // The filter's categories; the last one is the one shown first.
    public StoreCategoryData[] Categories
    {
        get { return _categories; }
    }

    public IEnumerator<StoreData> GetEnumerator()
    {
        return _storeDatas.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
