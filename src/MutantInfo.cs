using UnityEngine;

// A live mutant in the level: its GameObject and its Mutant component.
public class MutantInfo
{
    public GameObject MutantGO;

    public Mutant Mutant;

    public MutantInfo(GameObject mutantGO)
    {
        MutantGO = mutantGO;
        Mutant = mutantGO.GetComponent<Mutant>();
    }
}
