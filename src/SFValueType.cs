// A named float value: a chest reward buff in use (its reward name and strength).
public class SFValueType
{
    private readonly string _name;
    private readonly float _value;

    public SFValueType(string name, float value)
    {
        _name = name;
        _value = value;
    }

    public string Name => _name;

    public float Value => _value;
}
