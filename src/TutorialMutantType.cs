/// <summary>
/// The kinds of mutant the tutorial tells apart.
/// </summary>
public enum TutorialMutantType
{
    Jumper,
    Blood,
    ThickArmor,
    Explosion
}
