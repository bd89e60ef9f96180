// Stand-in for the EZ GUI UI kit's POINTER_INFO (not the real kit).
public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        PRESS,
        RELEASE,
        TAP,
        MOVE,
        MOVE_OFF,
        RELEASE_OFF,
        DRAG
    }

    public INPUT_EVENT evt;

    public IEZDragDrop targetObj;
}
