// The helicopter area of the scene builder: AircraftManager with the helicopter and its effects,
// and HPBarManager with the enemy HP bars, in "combatScene".
using LitJson;
using UnityEngine;

public static partial class SceneBuilder
{
    static partial void BuildHeliScene(GameObject root)
    {
        // Prefabs are active children of an inactive holder, so copies come out active.
        GameObject prefabs = NewObject("HeliPrefabs", root.transform);
        prefabs.SetActive(false);

        AircraftManager aircraft = NewObject("AircraftManager", root.transform).AddComponent<AircraftManager>();
        aircraft._helicopterPrefab = BuildHelicopterPrefab(prefabs.transform);
        aircraft._brokenSmokePrefab = NewObject("HelicopterSmoke", prefabs.transform);
        aircraft._brokenSmokePrefab.AddComponent<ParticleEmitter>();
        aircraft._explosionPrefab = NewObject("HelicopterExplosion", prefabs.transform);
        aircraft._explosionPrefab.AddComponent<ParticleEmitter>();
        aircraft._wreckPrefab = BuildWreckPrefab(prefabs.transform);

        HPBarManager bars = NewObject("HPBarManager", root.transform).AddComponent<HPBarManager>();
        bars._barPrefabs = new GameObject[] { BuildHPBarPrefab("HPBarNormal", prefabs.transform), BuildHPBarPrefab("HPBarBoss", prefabs.transform) };
    }

    /// <summary>
    /// The helicopter: AI, gun and collider, with the rotor, tail rotor and damage position
    /// children named as Resources/HelicopterData.json says.
    /// </summary>
    static GameObject BuildHelicopterPrefab(Transform parent)
    {
        HelicopterData data = JsonMapper.ToObject<HelicopterData>(((TextAsset)Resources.Load("HelicopterData")).text);
        GameObject helicopter = NewObject("Helicopter", parent);
        helicopter.AddComponent<BoxCollider>();
        helicopter.AddComponent<HelicopterAI>();
        helicopter.AddComponent<FirepowerSystem>();
        NewObject(data._rotorName, helicopter.transform);
        NewObject(data._tailRotorName, helicopter.transform);
        NewObject(data._damagePosObject._name, helicopter.transform);
        return helicopter;
    }

    /// <summary>
    /// What is left when the helicopter hits the ground: four fragments that scatter and settle.
    /// </summary>
    static GameObject BuildWreckPrefab(Transform parent)
    {
        GameObject wreck = NewObject("HelicopterWreck", parent);
        FragmentDie fragmentDie = wreck.AddComponent<FragmentDie>();
        fragmentDie._fragmentTRs = new Transform[4];
        for (int i = 0; i < fragmentDie._fragmentTRs.Length; i++)
        {
            fragmentDie._fragmentTRs[i] = NewObject("Fragment" + (i + 1), wreck.transform).transform;
        }
        return wreck;
    }

    static GameObject BuildHPBarPrefab(string name, Transform parent)
    {
        GameObject bar = NewObject(name, parent);
        NewSprite<SimpleSprite>("Fill", bar.transform);
        return bar;
    }
}
