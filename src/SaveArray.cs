/*
 * An ordered list of save document nodes, written and read as a JSON array; items keep their
 * insertion order and are reached by index or by enumeration.
 */
using System.Collections;
using System.Collections.Generic;

public class SaveArray : SaveValue, IEnumerable<SaveValue>
{
    private readonly List<SaveValue> _items = new List<SaveValue>();

    public int Count => _items.Count;

    public SaveValue this[int index] => _items[index];

    public void Add(SaveValue value)
    {
        _items.Add(value);
    }

    public IEnumerator<SaveValue> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _items.GetEnumerator();
    }
}
