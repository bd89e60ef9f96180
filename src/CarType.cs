// A vehicle id as an analytics parameter.
public class CarType
{
    private readonly string _vehicleId;

    public CarType(string vehicleId)
    {
        _vehicleId = vehicleId;
    }

    public string GetKeyString()
    {
        return "car";
    }

    public string GetValueString()
    {
        return _vehicleId;
    }
}
