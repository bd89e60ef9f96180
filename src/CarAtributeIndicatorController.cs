using UnityEngine;
using System.Text;

// Garage panel describing the car in view: its name and the chest-reward buffs it carries.
public class CarAtributeIndicatorController : MonoBehaviour
{
    public SpriteText _carName;
    public SpriteText _attributes;

    public void InitIndicator(VehicleData vehicle)
    {
        SetIndicator(vehicle);
    }

    public void SetIndicator(VehicleData vehicle)
    {
        if (vehicle == null)
            return;

        _carName.Text = vehicle.Name;

        StringBuilder text = new StringBuilder();
        foreach (ChestRewardData reward in vehicle.RewardData)
        {
            if (text.Length > 0)
                text.Append('\n');
            text.Append(reward.name).Append(' ').Append(reward.Buffer1);
        }
        _attributes.Text = text.ToString();
    }
}
