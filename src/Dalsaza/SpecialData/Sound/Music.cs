namespace Dalsaza.SpecialData.Sound
{
    /// <summary>
    /// Music ids of SoundController; they start at 100 so they never meet an SFx id.
    /// </summary>
    public enum Music
    {
        Map = 100,
        Gameplay
    }
}
