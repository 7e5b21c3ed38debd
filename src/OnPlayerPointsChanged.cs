/// <summary>
/// Signature for a handler given a player's points before and after a change.
/// </summary>
public delegate void OnPlayerPointsChanged(PlayerType player, int oldPoints, int newPoints);
