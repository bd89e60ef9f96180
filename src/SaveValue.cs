/// <summary>
/// A node of a save document tree: SaveObject, SaveArray, SaveString or SaveNumber. Numbers and
/// strings convert to and from plain values; reading a missing (null) or mismatched node as a number
/// gives 0, as a string gives null.
/// </summary>
public abstract class SaveValue
{
    public static implicit operator SaveValue(int value)
    {
        return new SaveNumber(value);
    }

    public static implicit operator SaveValue(long value)
    {
        return new SaveNumber(value);
    }

    public static implicit operator SaveValue(float value)
    {
        return new SaveNumber(value);
    }

    public static implicit operator SaveValue(double value)
    {
        return new SaveNumber(value);
    }

    public static implicit operator SaveValue(bool value)
    {
        return new SaveNumber(value ? 1 : 0);
    }

    public static implicit operator SaveValue(string value)
    {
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
        return number != null && number.ToDouble() != 0.0;
    }

    public static explicit operator string(SaveValue value)
    {
        SaveString str = value as SaveString;
        return str == null ? null : str.Value;
    }
}
