/*
 * Writes a player's new point total into that player's own text. changePlayerPoints has the same
 * signature as OnPlayerPointsChanged.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Shows each player's catch-the-ball points in that player's own text.
/// </summary>
public class PlayerPointsPanel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI blueberryPointsText;
    [SerializeField] TextMeshProUGUI strawberryPointsText;
    [SerializeField] TextMeshProUGUI matchaPointsText;
    [SerializeField] TextMeshProUGUI mangoPointsText;

    public void changePlayerPoints(PlayerType player, int oldPoints, int newPoints) {
        // PlayerType.None, or any value without a text, maps to null, and then nothing is written.
        TextMeshProUGUI pointsText = player switch {
            PlayerType.Blueberry => blueberryPointsText,
            PlayerType.Strawberry => strawberryPointsText,
            PlayerType.Matcha => matchaPointsText,
            PlayerType.Mango => mangoPointsText,
            _ => null
        };
        if (pointsText != null) {
            // Only the new total is shown, so a change to the same value writes the same text
            // again.
            pointsText.text = newPoints.ToString();
        }
    }
}
