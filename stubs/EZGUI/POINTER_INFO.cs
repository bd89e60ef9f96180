// Stand-in for the EZ GUI UI kit's POINTER_INFO (not the real kit).
/// <summary>One pointer event as the kit hands it to a control's OnInput and input delegates.</summary>
public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        NO_CHANGE,
        PRESS,
        RELEASE,
        TAP,
        MOVE,
        MOVE_OFF,
        RELEASE_OFF,
        DRAG
    }

    public INPUT_EVENT evt;

    /// <summary>The control the pointer is on.</summary>
    public IEZDragDrop targetObj;
}
