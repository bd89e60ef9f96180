// The run area of the scene builder: Game's run data and prefabs, and the run managers and level
// objects of "combatScene".
using LitJson;
using UnityEngine;

public static partial class SceneBuilder
{
    // Game's run fields: the areas and levels, revive costs, and the prefabs Game instantiates
    // itself (camera, sky). Those prefabs are active children of an inactive holder kept across
    // scene loads, so copies come out active while the originals stay asleep.
    static partial void SetupRun(Game game)
    {
        // The game always plays area 1, level 0; area 0 is an empty slot.
        game._areaList = JsonMapper.ToObject<AreaData[]>(((TextAsset)Resources.Load("Areas")).text);
        game._reviveData = Resources.Load("ReviveData") as ReviveData;
        game._gameConfiguration = new GameConfiguration();
        game._updateUrlBase = "http://updates.example/prod/android/generic/";
        game._developmentUpdateUrlBase = "http://updates.example/stage/android/generic/";

        // UI textures for the two quality levels (Game.SetUIMaterial picks one).
        game._UIMaterial = new Material(Shader.Find("Unlit/Transparent"));
        game._UITextures = new Texture2D[] { new Texture2D(512, 512), new Texture2D(1024, 1024) };

        GameObject holder = new GameObject("RunPrefabs");
        Object.DontDestroyOnLoad(holder);
        holder.SetActive(false);

        GameObject cameraObject = NewObject("MainCamera", holder.transform);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        CarCamera carCamera = cameraObject.AddComponent<CarCamera>();
        carCamera._normalLayer = ~(1 << MainMenuOnlyLayer);
        carCamera._mainMenuLayer = ~0;
        cameraObject.AddComponent<CarCameraEffect>();
        Animation cameraAnimation = cameraObject.AddComponent<Animation>();
        cameraAnimation.AddClip(new AnimationClip(), "player_appearance");
        game.mainCameraObject = cameraObject;

        GameObject sky = NewObject("SimpleSky", holder.transform);
        sky.AddComponent<SimpleSky>();
        NewObject("SkyDome", sky.transform);
        game._simpleSkyPrefab = sky;
        game._simpleSkyPrefabId = "SimpleSky";

        game._deathPlayerPrefab = NewObject("DeathPlayer", holder.transform);
        game.airflow = NewObject("Airflow", holder.transform);
        game.airflow.AddComponent<ParticleEmitter>();
    }

    // Layer of the start ground's sky dome, seen only from the main menu.
    const int MainMenuOnlyLayer = 8;

    // The run managers and the level's prefabs (car, start ground, mutants, loot, pickups,
    // obstacles, effects), registered with AssetId under the ids the data uses.
    static partial void BuildRunScene(GameObject root)
    {
        GameObject prefabs = NewObject("RunScenePrefabs", root.transform);
        prefabs.SetActive(false);

        GameObject car = BuildCarPrefab(prefabs.transform);
        AssetId.Register("Car/default", car);
        AssetId.Register("Car/car01", car);
        AssetId.Register("StartGround", BuildStartGroundPrefab(prefabs.transform));

        GameObject obstacle = NewObject("Obstacle", prefabs.transform);
        obstacle.AddComponent<ObstacleController>();
        AssetId.Register("Obstacle", obstacle);

        GameObject mutant = NewObject("Mutant", prefabs.transform);
        mutant.AddComponent<Mutant>();

        GameObject managers = NewObject("RunManagers", root.transform);

        MutantManager mutants = NewObject("MutantManager", managers.transform).AddComponent<MutantManager>();
        mutants._mutantPrefab = mutant;
        mutants._dieSfx = NewSfx("MutantDieSfx", mutants.transform, 0.5f, 140);

        LootManager loot = NewObject("LootManager", managers.transform).AddComponent<LootManager>();
        loot._lootPrefab = NewObject("Loot", prefabs.transform);
        loot._pickupSfx = NewSfx("LootSfx", loot.transform, 0.3f, 150);
        loot._perfectUIPrefab = PerfectUIPrefab;

        EffectManager effects = NewObject("EffectManager", managers.transform).AddComponent<EffectManager>();
        GameObject mutantDie = NewObject("MutantDie", prefabs.transform);
        mutantDie.AddComponent<ParticleEmitter>();
        effects._effectPrefabs = new GameObject[] { mutantDie };

        CollectiblesManager collectibles = NewObject("CollectiblesManager", managers.transform).AddComponent<CollectiblesManager>();
        collectibles._nitroBoxPrefab = NewObject("NitroBox", prefabs.transform);
        collectibles._repairBoxPrefab = NewObject("RepairBox", prefabs.transform);
        collectibles._pickupSfx = NewSfx("PickupSfx", collectibles.transform, 0.5f, 120);

        NewObject("SpecialLevelManager", managers.transform).AddComponent<SpecialLevelManager>();
        NewObject("StatisticsManager", managers.transform).AddComponent<StatisticsManager>();
        NewObject("StatisticDebugInfo", managers.transform).AddComponent<StatisticDebugInfo>();
        NewObject("ComBoManager", managers.transform).AddComponent<ComBoManager>();
    }

    // The player car: controller and state, the part the camera follows, the nitro flame and
    // the crash and nitro sounds.
    static GameObject BuildCarPrefab(Transform parent)
    {
        GameObject car = NewObject("Car", parent);
        CarController controller = car.AddComponent<CarController>();
        CarState state = car.AddComponent<CarState>();
        state._brokenTR = NewObject("Body", car.transform).transform;
        GameObject nos = NewObject("NOSEffect", car.transform);
        nos.AddComponent<ParticleEmitter>();
        controller._nosEffect = nos;
        controller._crashSfx = NewSfx("CrashSfx", car.transform, 0.8f, 90);
        controller._nitroSfx = NewSfx("NitroSfx", car.transform, 1f, 100);
        return car;
    }

    // The start ground Game places at z -50: sky dome, the billboard the car bursts through (z
    // -20 in the level), its intact face, the explosion emitters and the launch look target
    // beside the waiting car (which stands at z -40).
    static GameObject BuildStartGroundPrefab(Transform parent)
    {
        GameObject ground = NewObject("StartGround", parent);

        GameObject dome = NewObject("sky_dome", ground.transform);
        dome.layer = MainMenuOnlyLayer;
        GameObject skyy = NewObject("skyy", dome.transform);
        skyy.layer = MainMenuOnlyLayer;
        skyy.AddComponent<Animation>().AddClip(new AnimationClip(), "Take 001");

        GameObject billboard = NewObject("billboard", ground.transform);
        billboard.transform.localPosition = new Vector3(0f, 0f, 30f);
        billboard.AddComponent<BillBoard>();

        GameObject face = NewObject("billboard_02", ground.transform);
        face.transform.localPosition = new Vector3(0f, 0f, 30f);

        GameObject explosion = NewObject("billboardExplosion", ground.transform);
        explosion.transform.localPosition = new Vector3(0f, 2f, 30f);
        for (int i = 0; i < 3; i++)
        {
            NewObject("Explosion" + i, explosion.transform).AddComponent<ParticleEmitter>();
        }

        GameObject lookTarget = NewObject("LookTarget", ground.transform);
        lookTarget.transform.localPosition = new Vector3(0f, 1f, 12f);
        return ground;
    }
}
