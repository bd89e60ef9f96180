using UnityEngine;

// The player's HP bar: the fill sprite is truncated to the HP fraction and the text shows
// "HP current/max". The car reports its HP through SetHP.
public class PlayerHPBarManager : MonoBehaviour
{
    private static PlayerHPBarManager _instance;

    public GameObject _bar;
    public PackedSprite _fill;
    public SpriteText _text;

    private int _maxHP = 1;
    private float _hp = 1f;

    public static PlayerHPBarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType(typeof(PlayerHPBarManager)) as PlayerHPBarManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Init(int maxHP)
    {
        _maxHP = Mathf.Max(1, maxHP);
        Reset();
    }

    // Back to full HP.
    public void Reset()
    {
        SetHP(_maxHP);
    }

    public void SetHP(float hp)
    {
        _hp = Mathf.Clamp(hp, 0f, _maxHP);
        _fill.TruncateLeft(_hp / _maxHP);
        _text.Text = "HP " + Mathf.CeilToInt(_hp) + "/" + _maxHP;
    }

    public void Show()
    {
        _bar.SetActiveRecursively(true);
    }

    public void Hide()
    {
        _bar.SetActiveRecursively(false);
    }
}
