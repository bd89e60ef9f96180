// A store page that takes the swipes and taps Gesture reads from the touches.
public interface IInputInterface
{
    void setGestureData(Gesture.GestureData data);
}
