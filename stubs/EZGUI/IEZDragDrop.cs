// Stand-in for the EZ GUI UI kit's IEZDragDrop (not the real kit).
public interface IEZDragDrop
{
    /// <summary>Any data the game attaches to the control.</summary>
    object Data { get; set; }
}
