/// <summary>
/// Explicitly numbered states, ordered from waiting for an opponent to game over.
/// </summary>
public enum BoutryGoldCoinStep {
    WaitOpponent = 0,
    ChooseGameModel = 1,
    CreateTopic = 2,
    WaitCreateTopic = 3,
    RequestTopic = 4,
    OnLookRequestTopic = 5,
    GameOver = 6
}
