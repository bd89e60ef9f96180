// The player's running totals.
public class PlayerAchievement
{
    /// <summary>
    /// Keys for each total in the achievement's own SaveObject, which PlayerProfile nests under its
    /// Achievement key.
    /// </summary>
    private const string SAVE_TAG_RESULT_GOLD = "ResultGold";
    private const string SAVE_TAG_TOTAL_MILEAGE = "TotalMileage";
    private const string SAVE_TAG_LAST_CHANGE_STAR = "LastChangeStar";
    private const string SAVE_TAG_IS_INIT_LAST_CHANGE = "IsInitLastChange";

    // The star count noted when the main menu first came up (Game.OnEnterState).
    public int _lastChangeStar;

    /// <summary>
    /// Kept beside _lastChangeStar and saved with it. Reset sets it back to false.
    /// </summary>
    public bool _isInitLastChange;

    public int ResultGold { get; set; }

    public float TotalMileage { get; set; }

    public void Reset()
    {
        ResultGold = 0;
        TotalMileage = 0f;
        _lastChangeStar = 0;
        _isInitLastChange = false;
    }

    public void Save(SaveObject saveObject, SaveDocument document)
    {
        saveObject[SAVE_TAG_RESULT_GOLD] = ResultGold;
        saveObject[SAVE_TAG_TOTAL_MILEAGE] = TotalMileage;
        saveObject[SAVE_TAG_LAST_CHANGE_STAR] = _lastChangeStar;
        saveObject[SAVE_TAG_IS_INIT_LAST_CHANGE] = _isInitLastChange;
    }

    public void Load(SaveObject saveObject, SaveDocument document)
    {
        // Reset runs first, so a null save leaves every total at zero and the flag false instead
        // of keeping earlier values.
        Reset();
        if (saveObject == null)
        {
            return;
        }
        ResultGold = (int)saveObject[SAVE_TAG_RESULT_GOLD];
        TotalMileage = (float)saveObject[SAVE_TAG_TOTAL_MILEAGE];
        _lastChangeStar = (int)saveObject[SAVE_TAG_LAST_CHANGE_STAR];
        _isInitLastChange = (bool)saveObject[SAVE_TAG_IS_INIT_LAST_CHANGE];
    }
}
