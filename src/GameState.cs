/// <summary>
/// Taps are only accepted in InGame, and Timer holds a half refill while the state is Unpause.
/// Countdown is the ad-continue offer after a mistake; Unpause is the countdown after a continue is
/// granted; BeforeCountDown covers the 1.5 s wait after a wrong tap.
/// </summary>
public enum GameState
{
    Menu,
    LoadingQueue,
    InGame,
    Paused,
    GameOver,
    WatchingVideo,
    BeforeCountDown,
    Countdown,
    Unpause
}
