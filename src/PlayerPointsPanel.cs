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
        switch (player) {
            case PlayerType.Blueberry:
                blueberryPointsText.text = newPoints.ToString();
                break;
            case PlayerType.Strawberry:
                strawberryPointsText.text = newPoints.ToString();
                break;
            case PlayerType.Matcha:
                matchaPointsText.text = newPoints.ToString();
                break;
            case PlayerType.Mango:
                mangoPointsText.text = newPoints.ToString();
                break;
        }
    }
}
