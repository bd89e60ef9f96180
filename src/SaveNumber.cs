// A number. Whole numbers are kept as long so that large values such as DateTime ticks round
// trip exactly; the rest are kept as double.
public class SaveNumber : SaveValue
{
    private readonly long _long;
    private readonly double _double;
    private readonly bool _isInteger;

    public SaveNumber(long value)
    {
        _long = value;
        _double = value;
        _isInteger = true;
    }

    public SaveNumber(double value)
    {
        _double = value;
        _long = (long)value;
    }

    public bool IsInteger => _isInteger;

    public long ToLong()
    {
        return _isInteger ? _long : (long)_double;
    }

    public double ToDouble()
    {
        return _isInteger ? _long : _double;
    }
}
