/*
 * Runs the level-clear panel, which hides itself at Start and, when enabled, fills in the
 * localized message with the level number, the current score and the best score. The best score is
 * kept in PlayerPrefs as a string. The continue button and the menu button both hide the panel,
 * clear the stack, restart the game, show the menu and request ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelClearScreen : MonoBehaviour
{
  public static LevelClearScreen instance;
  public Text LevelClearText;
  public Text scoreText;
  public Text BestScoreText;
  public Button LeaderboardBtn;

  // Use this for initialization
  void Start()
  {
    if (instance == null)
    {
      instance = this;
    }

    // The panel starts hidden and appears only through EnableObj(true).
    gameObject.SetActive(false);

    LeaderboardBtn.gameObject.SetActive(false);
  }

  public void EnableObj(bool isEnable)
  {
    gameObject.SetActive(isEnable);

    if (isEnable)
    {
      string LevelClearMessage = LocalizationManager.instance.GetLocalizedValue("LEVELCLEARED");
      // Any "10" in the localized template is replaced by the current level; at level 7 the "10"
      // becomes "7".
      LevelClearMessage = LevelClearMessage.Replace("10", PlayerPrefs.GetInt("CurrentLevel", 1).ToString());
      LevelClearText.text = LevelClearMessage;

      scoreText.text = GameManager.instance.score.ToString();


      // The best score is stored as text and parsed with Convert.ToInt64, which throws on a value
      // that is not a number.
      long BestScore = System.Convert.ToInt64(PlayerPrefs.GetString("BestScore", "0"));

      // Because the test is <=, an equal score also rewrites the saved value. For example, with a
      // best of 120 and a score of 150, "150" is saved and shown.
      if (BestScore <= GameManager.instance.score)
      {
        BestScore = GameManager.instance.score;
        PlayerPrefs.SetString("BestScore", GameManager.instance.score.ToString());
      }

      BestScoreText.text = LocalizationManager.instance.GetLocalizedValue("BEST") + " : " + BestScore.ToString();
    }
  }

  public void NextLevelBtn()
  {
    // Hiding the panel before clearing and restarting means the menu shown next is the only
    // visible screen.
    EnableObj(false);
    StackManager.instance.ClearStack();
    GameManager.instance.InitiateGame();
    Menu.instance.EnableObj(true);

    if (GameManager.instance.isV17_FSAds == false)
    {
      GameManager.instance.ShowInterstitial();
    }

    AdsManagerInfo.Instance.AddInsertScreenAds(() =>
    {
    });

    AdsManagerInfo.Instance.ShowBanner(() =>
    {
    });
  }

  public void RateBtnClick()
  {
    Application.OpenURL(Custom_IDN.GetRateLink());
  }

  public void MainMenuBtn()
  {
    EnableObj(false);
    StackManager.instance.ClearStack();
    GameManager.instance.InitiateGame();
    Menu.instance.EnableObj(true);

    if (GameManager.instance.isV17_FSAds == false)
    {
      GameManager.instance.ShowInterstitial();
    }

    AdsManagerInfo.Instance.AddInsertScreenAds(() =>
    {
    });
  }
}
