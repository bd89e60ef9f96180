/*
 * Builds the item index in two passes: first every item is stored by id, then each is linked
 * against the full index and its store entries collected into the StoreDatabase. Linking waits for
 * the first pass so references to items in later lists resolve.
 */
using System.Collections.Generic;

// Every item by id, and the store database made of the items' store entries.
public class ItemDatabase
{
    private Dictionary<string, ItemData> _items = new Dictionary<string, ItemData>();
    private StoreDatabase _storeDatabase;

    public ItemDatabase(ItemDataList[] itemDataLists)
    {
        List<StoreData> storeDatas = new List<StoreData>();
        foreach (ItemDataList list in itemDataLists)
        {
            foreach (ItemData item in list.Items)
            {
                // Indexer assignment: a later item with an id already seen replaces the earlier
                // one, so only the last is linked and sold.
                _items[item.Id] = item;
            }
        }
        foreach (ItemData item in _items.Values)
        {
            item.Link(this);
            storeDatas.AddRange(item._storeData);
        }
        _storeDatabase = new StoreDatabase(storeDatas);
        StorePriceManager.Instance.Load(_items.Values);
    }

    // The item with this id, or null.
    public ItemData this[string id]
    {
        get
        {
            ItemData item;
            if (id != null && _items.TryGetValue(id, out item))
            {
                return item;
            }
            return null;
        }
    }

    public StoreDatabase StoreDatabase
    {
        get { return _storeDatabase; }
    }
}
