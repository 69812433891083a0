namespace Dalsaza.SpecialData
{
    /// <summary>
    /// One value per currency; the value is its index in CurrencyData.currencies (Key is 8, the
    /// currency map travel reads).
    /// </summary>
    public enum NameCurrency
    {
        Coin,
        Gem,
        Energy,
        AutoDelivery,
        FastCook,
        DoubleCoin,
        NotBurn,
        FrezeCombo,
        Key
    }
}
