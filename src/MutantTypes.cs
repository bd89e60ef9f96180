/// <summary>
/// Mutant kinds. Explosion mutants never mount, and ThickArmor kills play a voice line.
/// </summary>
public enum MutantTypes
{
    None = 0,
    ThickArmor = 1,
    Explosion = 2
}
