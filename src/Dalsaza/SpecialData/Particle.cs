namespace Dalsaza.SpecialData
{
    /// <summary>
    /// Effects of EffectManager; the value is the index of its pool.
    /// </summary>
    public enum Particle
    {
        Coin,
        Combo,
        Unlock
    }
}
