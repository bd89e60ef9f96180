// Kind of corner; a plain left turn is None. Values match the level data.
public enum TurnTypes
{
    None = 0,
    Right = 2,
    TShape = 3
}
