namespace Dalsaza.SpecialData.Sound
{
    /// <summary>
    /// Sound effect ids of SoundController.
    /// </summary>
    public enum SFx
    {
        AddFood,
        FoodTap,
        FoodCooking,
        FoodCooked,
        FoodBurned,
        Combo_3,
        Combo_4,
        Combo_5,
        ButtonClick,
        WheelRolling,
        WheelReward
    }
}
