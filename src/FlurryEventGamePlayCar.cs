// A run was started with this car.
public class FlurryEventGamePlayCar : FlurryEvent
{
    public FlurryEventGamePlayCar(CarType car) : base("WH_gameplay_car")
    {
        AddParameter(car.GetKeyString(), car.GetValueString());
    }
}
