// The kinds of mutant the tutorial tells apart.
public enum TutorialMutantType
{
    Jumper,
    Blood,
    ThickArmor,
    Explosion
}
