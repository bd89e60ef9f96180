using System;

// The mutant kinds of a level and where they stand. Spawns repeat every _loopLength units.
[Serializable]
public class MutantLevel
{
    [Serializable]
    public class MutantSpawn
    {
        public string _name;

        public float Distance;

        public float X;
    }

    public MutantData[] Types;

    public MutantSpawn[] Spawns;

    public float _loopLength;

    // Kind of the mutants standing in front of the billboard when the car launches.
    public string _trailerMutant;

    public int _trailerCount;
}
