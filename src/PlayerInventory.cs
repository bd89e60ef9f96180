using System.Collections.Generic;

// How many of each item the player owns, by item id. An item added with a count of 0 is listed
// but counts as not owned.
public class PlayerInventory
{
    private readonly Dictionary<string, int> _items = new Dictionary<string, int>();

    public void Reset()
    {
        _items.Clear();
    }

    public void AddItem(ItemData item)
    {
        AddItem(item, 1);
    }

    public void AddItem(ItemData item, int amount)
    {
        _items[item.Id] = GetItemAmount(item) + amount;
    }

    // Takes one away; nothing happens when none is owned.
    public void RemoveItem(ItemData item)
    {
        int amount = GetItemAmount(item);
        if (amount > 0)
        {
            _items[item.Id] = amount - 1;
        }
    }

    public int GetItemAmount(ItemData item)
    {
        int amount;
        return _items.TryGetValue(item.Id, out amount) ? amount : 0;
    }

    public void Save(SaveObject saveObject, SaveDocument document)
    {
        foreach (KeyValuePair<string, int> item in _items)
        {
            saveObject[item.Key] = item.Value;
        }
    }

    public void Load(SaveObject saveObject, SaveDocument document)
    {
        _items.Clear();
        if (saveObject == null)
        {
            return;
        }
        foreach (KeyValuePair<string, SaveValue> item in saveObject)
        {
            _items[item.Key] = (int)item.Value;
        }
    }
}
