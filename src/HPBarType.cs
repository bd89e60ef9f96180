/// <summary>
/// Look of an enemy HP bar; (int) value indexes HPBarManager._barPrefabs.
/// </summary>
public enum HPBarType
{
    Normal,
    Boss
}
