using UnityEngine;

// Something on the road the car can crash into (a wreck, a barrier). The car takes damage in
// proportion to Mass, once, when it runs into it during play.
public class ObstacleController : MonoBehaviour
{
    public static Transform PlayerTrans;

    public int Mass = 10;

    // Car damage per unit of mass.
    public float _damagePerMass = 2f;

    public Vector3 _halfSize = new Vector3(2.5f, 3f, 2f);

    private bool _crashed;

    public void ResetState()
    {
        _crashed = false;
    }

    void Update()
    {
        if (_crashed || PlayerTrans == null || Game.Instance == null || Game.Instance.gameState != Game.GameState.GS_Play)
        {
            return;
        }
        Vector3 d = PlayerTrans.position - transform.position;
        if (Mathf.Abs(d.x) < _halfSize.x && Mathf.Abs(d.y) < _halfSize.y && Mathf.Abs(d.z) < _halfSize.z)
        {
            _crashed = true;
            CarController player = Game.Instance.Player;
            player.SelfCarState.OnDamage(Mass * _damagePerMass, PlayerDeathType.Obstacle);
            player.OnCrash();
            VoiceDirector voice = Utils.Voice;
            if (voice != null)
            {
                voice.PlayWhenCrashObstacle();
            }
        }
    }
}
