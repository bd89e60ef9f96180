/// <summary>
/// Kind of corner. A plain left turn has no kind of its own: it is None, and the tutorial counts
/// it as the left corner. The numbers are the ones the level data uses.
/// </summary>
public enum TurnTypes
{
    None = 0,
    Right = 2,
    TShape = 3
}
