// A save document node; a missing or mismatched node reads as 0 (number) or null (string).
public abstract class SaveValue
{
    public static implicit operator SaveValue(int value)
    {
        return new SaveNumber(value);
    }

    public static implicit operator SaveValue(float value)
    {
        // Goes through the double constructor, so even a whole float such as 2f is stored and
        // written as a non-integer number.
        return new SaveNumber(value);
    }

    public static implicit operator SaveValue(bool value)
    {
        // True and false are stored as 1 and 0.
        return new SaveNumber(value ? 1 : 0);
    }

    public static implicit operator SaveValue(string value)
    {
        // A null string gives a null node, which a SaveObject then reads the same as a missing
        // key.
        return value == null ? null : new SaveString(value);
    }

    public static explicit operator int(SaveValue value)
    {
        SaveNumber number = value as SaveNumber;
        return number == null ? 0 : (int)number.ToLong();
    }

    public static explicit operator long(SaveValue value)
    {
        SaveNumber number = value as SaveNumber;
        return number == null ? 0 : number.ToLong();
    }

    public static explicit operator float(SaveValue value)
    {
        SaveNumber number = value as SaveNumber;
        return number == null ? 0f : (float)number.ToDouble();
    }

    public static explicit operator bool(SaveValue value)
    {
        SaveNumber number = value as SaveNumber;
        // Any nonzero number is true; strings, arrays and missing nodes are false.
        return number != null && number.ToDouble() != 0.0;
    }

    public static explicit operator string(SaveValue value)
    {
        SaveString str = value as SaveString;
        // Numbers and other nodes give null rather than their text.
        return str == null ? null : str.Value;
    }
}
