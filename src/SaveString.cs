/// <summary>
/// A text node of a save document; converting a null SaveString to string yields null.
/// </summary>
public class SaveString : SaveValue
{
    private readonly string _value;

    public SaveString(string value)
    {
        _value = value;
    }

    public string Value => _value;

    public static implicit operator string(SaveString value)
    {
        return value == null ? null : value._value;
    }
}
