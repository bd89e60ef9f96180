// Symbols put in front of prices.
public static class Define
{
    public const string SoftCurrencyChar = "$";

    public const string HardCurrencyChar = "*";
}
