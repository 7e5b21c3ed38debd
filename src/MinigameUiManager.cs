/*
 * Drives a minigame's screens and clock. Time stays frozen from Awake until StartMinigame swaps
 * the info panel for the game UI and sets timeScale to 1. For the timed catch game, LateUpdate
 * counts gameDuration down and, at zero, freezes time and calls EndCatchMinigame; the run game
 * calls EndRunMinigame itself. Both endings push their placing to MinigamesManager at most once
 * per start and write a results text headed by the winner.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MinigameUiManager : MonoBehaviour
{

  [SerializeField] GameObject gameInfo;
  [SerializeField] GameObject gameUI;
  [SerializeField] GameObject resultScreen;
  [SerializeField] TextMeshProUGUI resultText;
  [SerializeField] TextMeshProUGUI timerText;

  [SerializeField] float gameDuration; // in seconds
  private bool pushedGameLeaderboard = false;

  void Awake()
  {
    // Stop time until game starts
    Time.timeScale = 0;
  }

  void LateUpdate()
  {
    // The gameDuration > 0 check stops the countdown once it ends, and a gameDuration of 0 never
    // runs the timer; the text shows whole seconds, so 4.6 appears as 5.
    if (Time.timeScale > 0 && gameDuration > 0) {
      timerText.text = $"{gameDuration:f0}";
      gameDuration -= Time.deltaTime;
      if (gameDuration <= 0) {
          Time.timeScale = 0;
          EndCatchMinigame();
      }
    }
  }

  public void StartMinigame()
  {
    gameInfo.SetActive(false);
    gameUI.SetActive(true);
    Time.timeScale = 1;
    pushedGameLeaderboard = false;
  }

  public void EndCatchMinigame()
  {
    // Get the leaderboard
    CatchTheBallGameManager gameManager = FindFirstObjectByType<CatchTheBallGameManager>();
    // Only players who scored are keys in playerPoints, so only they are ranked and pushed.
    IOrderedEnumerable<KeyValuePair<PlayerType, int>> gameLeaderboard
        = gameManager.playerPoints.OrderByDescending(entry => entry.Value);
    pushGameLeaderboard(gameLeaderboard);

    gameUI.SetActive(false);
    resultScreen.SetActive(true);

    string textContent = "";
    foreach(KeyValuePair<PlayerType, int> playerResult in gameLeaderboard) {
        // The first entry read has the highest score, so only it gets the large wins heading.
        if(textContent == "") {
            textContent = "<size=90><b>" + playerResult.Key.ToString() + " wins!</b></size>\n<size=30> </size>\n";
        }
        textContent += $"{playerResult.Key}: {playerResult.Value}\n";
    }

    resultText.text = textContent;
  }

  // update the game's leaderboard into the MinigamesManager
  private void pushGameLeaderboard(IOrderedEnumerable<KeyValuePair<PlayerType, int>> gameLeaderboard) {
      PlayerType[] gamePositions = new PlayerType[gameLeaderboard.Count()];
      int gamePositionIndex = 0;
      foreach(KeyValuePair<PlayerType, int> playerResult in gameLeaderboard) {
          gamePositions[gamePositionIndex++] = playerResult.Key;
      }

      pushGameLeaderboard(gamePositions);
  }

  /// <summary>
  /// The flag keeps a second end call from adding points twice; StartMinigame clears it.
  /// </summary>
  private void pushGameLeaderboard(PlayerType[] playerPositions) {
    if(!pushedGameLeaderboard) {
      MinigamesManager.singleton.pushGameLeaderboad(playerPositions);
      pushedGameLeaderboard = true;
    }
  }

  public void EndRunMinigame(){
    gameUI.SetActive(false);
    resultScreen.SetActive(true);

    BubbleRun gameManager = FindFirstObjectByType<BubbleRun>();
    pushGameLeaderboard(gameManager.leaderboard);

    string textContent = "";
    // Labels follow array order, so leaderboard[0] is shown as 1st.
    string[] places = new string[4] { "1st", "2nd", "3rd", "4th" };
    int index = 0;
    foreach (PlayerType playerResult in gameManager.leaderboard) {
        if (textContent == "") {
            textContent = "<size=90><b>" + playerResult.ToString() + " wins!</b></size>\n<size=30> </size>\n";
        }
        textContent += $"{playerResult.ToString()}: {places[index]}\n";
        index ++;
    }
    resultText.text = textContent;
  }

  public void ReturnToMainMenu(){
    SceneManager.LoadScene(0);
  }

  public void LoadScene(string sceneName){
    SceneManager.LoadScene(sceneName);
  }

}
