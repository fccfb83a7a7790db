/// <summary>
/// Eleven named sound effects; UIController passes them to AudioManager.PlaySoundEffect.
/// </summary>
public enum SoundEffects
{
    Jump,
    FallWater,
    FallGarbage,
    FallSpace,
    GameOver,
    Countdown,
    ButtonPress,
    BuyButton,
    BonusDiamonds,
    CharacterSwap,
    BackgroundSwap
}
