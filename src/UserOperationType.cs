// The input that closes a pausing tutorial hint.
public enum UserOperationType
{
    TapScreen,
    TapButton,
    SlideLeft,
    GestureRight,
    GestureLeftOrRight
}
