/// <summary>
/// The input that closes a pausing tutorial hint.
/// </summary>
public enum UserOperationType
{
    TapScreen,
    TapButton,
    SlideLeft,
    GestureRight,
    GestureLeftOrRight
}
