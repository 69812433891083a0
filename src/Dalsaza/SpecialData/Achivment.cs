namespace Dalsaza.SpecialData
{
    /// <summary>
    /// One value per achievement; the value is its index in Achievement.achivments.
    /// </summary>
    public enum Achivment
    {
        ServeDish,
        EarnCoin,
        WinLevel
    }
}
