/// <summary>
/// Taps are only accepted in InGame, and Timer holds a half refill while the state is Unpause.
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
