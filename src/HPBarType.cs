// Look of an enemy HP bar; (int) value indexes HPBarManager._barPrefabs.
public enum HPBarType
{
    Normal,
    Boss
}
