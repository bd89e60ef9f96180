/// <summary>
/// Symbols put in front of prices.
/// </summary>
public static class Define
{
    public const string SoftCurrencyChar = "$";

    public const string HardCurrencyChar = "*";
}
