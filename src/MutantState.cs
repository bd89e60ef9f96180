// The dead state under its older name; the same value as Mutant.EState.Die.
public static class MutantState
{
    public const Mutant.EState STATE_DEAD = Mutant.EState.Die;
}
