/// <summary>
/// A store page that takes the swipes and taps Gesture reads from the touches.
/// </summary>
public interface IInputInterface
{
    void setGestureData(Gesture.GestureData data);
}
