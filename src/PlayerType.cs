/// <summary>
/// None comes first, so it is the smallest value and the default of an unfilled slot.
/// </summary>
public enum PlayerType { None, Blueberry, Strawberry, Matcha, Mango };
