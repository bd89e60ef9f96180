// Stand-in for the Unity engine's legacy ParticleEmitter (not the real engine): draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleEmitter : Behaviour
    {
        public bool emit = true;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;
        public float minEmission = 50f;
        public float maxEmission = 50f;

        readonly List<double> _deaths = new List<double>();

        public void Emit()
        {
            Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission)));
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                _deaths.Add(Time._time + Random.Range(minEnergy, maxEnergy));
            }
        }
    }
}
