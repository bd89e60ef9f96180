using System.Collections;
using System.Collections.Generic;

// Named values in the order they were first set. Reading a missing key gives null.
public class SaveObject : SaveValue, IEnumerable<KeyValuePair<string, SaveValue>>
{
    private readonly OrderedDictionary<string, SaveValue> _values = new OrderedDictionary<string, SaveValue>();

    public SaveValue this[string key]
    {
        get
        {
            SaveValue value;
            return _values.TryGetValue(key, out value) ? value : null;
        }
        set
        {
            _values[key] = value;
        }
    }

    public IEnumerator<KeyValuePair<string, SaveValue>> GetEnumerator()
    {
        return _values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _values.GetEnumerator();
    }
}
