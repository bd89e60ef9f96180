/*
 * Brings helicopters into a run as the player's distance passes a list of thresholds, and keeps
 * every helicopter it makes for reuse. Init sets the thresholds, and Reset rewinds them and sets
 * the pool idle. Each frame of unpaused play, Update compares the car's distance with the next
 * threshold and advances at most one threshold per frame. Born reuses an idle helicopter or makes
 * one, gives it freshly parsed HelicopterData, places it at _bornOffset from the player under the
 * player's parent, and marks the level's helicopter active, which passes over later thresholds
 * until that flag clears.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// Sends helicopters in.
public class AircraftManager : MonoBehaviour
{
    private static AircraftManager _instance;

    public GameObject _helicopterPrefab;

    public GameObject _brokenSmokePrefab;

    public GameObject _explosionPrefab;

    // Has FragmentDie.
    public GameObject _wreckPrefab;

    // Where a helicopter appears, from the car (level space): low and behind it.
    public Vector3 _bornOffset = new Vector3(0f, 2f, -30f);

    /// <summary>
    /// Empty until Init runs, so Update returns at once before any thresholds are given.
    /// </summary>
    private float[] _bornPoints = new float[0];

    private int _nextBornPoint;

    private readonly List<HelicopterAI> _helicopters = new List<HelicopterAI>();

    public static AircraftManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(AircraftManager)) as AircraftManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // The run distances at which helicopters come, in increasing order.
    public void Init(float[] bornPoints)
    {
        _bornPoints = bornPoints;
        _nextBornPoint = 0;
    }

    // Every helicopter back to idle; the born points start over.
    public void Reset()
    {
        _nextBornPoint = 0;
        foreach (HelicopterAI helicopter in _helicopters)
        {
            helicopter.Reset();
        }
    }

    void Update()
    {
        Game game = Game.Instance;
        if (game.gameState != Game.GameState.GS_Play || game.IsPause() || _nextBornPoint >= _bornPoints.Length)
        {
            return;
        }
        if (game.Player.SelfCarState.Distance < _bornPoints[_nextBornPoint])
        {
            return;
        }
        // A born point reached while a helicopter is active is passed over.
        _nextBornPoint++;
        if (!game.CurLevel.IsHelicopterActive)
        {
            Born(game.Player.transform);
        }
    }

    private void Born(Transform player)
    {
        // Find returns null when no helicopter is idle, and then the pool grows by one.
        HelicopterAI helicopter = _helicopters.Find(h => h.State == HelicopterAI.EState.Idle);
        if (helicopter == null)
        {
            GameObject go = Object.Instantiate(_helicopterPrefab) as GameObject;
            go.SetActiveRecursively(true);
            helicopter = go.GetComponent<HelicopterAI>();
            helicopter.AircraftType = AircraftTypes.Helicopter;
            _helicopters.Add(helicopter);
        }
        TextAsset asset = Resources.Load("HelicopterData") as TextAsset;
        helicopter.Data = JsonMapper.ToObject<HelicopterData>(asset.text);
        helicopter.Init();
        Utils.SetParent(helicopter.transform, player.parent);
        helicopter.transform.localRotation = Quaternion.identity;
        // The offset is added in the player's local space: a player at (3, 0, 100) gives a start
        // of (3, 2, 70).
        helicopter.InitPosition(player.localPosition + _bornOffset);
        helicopter.ChangeState(HelicopterAI.EState.Prepare);
        Game.Instance.CurLevel.IsHelicopterActive = true;
    }
}
