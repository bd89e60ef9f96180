// Stand-in for the EZ GUI UI kit's IEZDragDrop (not the real kit).
public interface IEZDragDrop
{
    object Data { get; set; }
}
