/// <summary>
/// Two character states, idle or moving; no other values exist.
/// </summary>
public enum CharState
{
    Idle,
    Moving
}
