/*
 * Connects the game to Unity's Social API, using Game Center calls where the code asks for them,
 * to report scores and achievements and to open their native screens. Start registers the static
 * instance and schedules sign-in one second later. Score-based or play-count-based achievement ids
 * come from ascending threshold tables and are reported as fully complete. After a successful
 * report, the achievement list is reloaded asynchronously and every completed id is written with
 * value 1 through EncryptedPlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class Leaderboard : MonoBehaviour
{
  /// <summary>
  /// Set only by the first instance whose Start runs; later copies leave it pointing at that first
  /// one.
  /// </summary>
  public static Leaderboard instance;
  public bool isLoginInGameCenter = true;
  /// <summary>
  /// Every score sent by SendScoreLeaderboard goes to this one leaderboard.
  /// </summary>
  const string leaderboardId = "Leaderboard_Level";

  // Use this for initialization
  void Start()
  {
    if (instance == null)
    {
      instance = this;
    }

    // Invoke finds the method by its name string, so renaming AuthenticateUser without changing
    // this string stops sign-in from being scheduled.
    Invoke("AuthenticateUser", 1.0f);
  }

  void AuthenticateUser()
  {
    // The result arrives later through the AuthenticatedSuccess callback, not as a return value.
    Social.localUser.Authenticate(AuthenticatedSuccess);
  }

  public void ResetAchievements()
  {
    // Game Center specific call that clears every achievement for the signed-in player and passes
    // the outcome to ResetSuccess.
    GameCenterPlatform.ResetAllAchievements(ResetSuccess);
  }

  public void ResetSuccess(bool isSuccess)
  {
    if (isSuccess)
      Debug.Log("Reset Done");
  }


  public void AuthenticatedSuccess(bool isSuccess)
  {
  }

  private void LoadAchievements()
  {
    // The callback runs asynchronously with whatever array the platform returns; an empty array
    // skips all local updates.
    Social.LoadAchievements(achievements =>
    {
      if (achievements.Length > 0)
      {
        string myAchievements = "My achievements:\n";
        foreach (IAchievement achievement in achievements)
        {
          myAchievements += "\t" +
                            achievement.id + " " +
                            achievement.percentCompleted + " " +
                            achievement.completed + " " +
                            achievement.lastReportedDate + "\n";

          if (achievement.completed)
          {
            // The achievement id itself is the key, so each completed achievement is stored once
            // under its own name.
            EncryptedPlayerPrefs.SetInt(achievement.id, 1);
          }
        }
      }
    });

  }

  public void SendScoreLeaderboard(int score)
  {
    // The raw int score is sent under leaderboardId, and the outcome goes to SendScoreSuccess.
    Social.ReportScore(score, leaderboardId, SendScoreSuccess);
  }

  public void SendScoreSuccess(bool isSuccess)
  {
  }

  public void ShowLeaderboard()
  {
    Social.ShowLeaderboardUI();
  }

  public void ShowAchivement()
  {
    Social.ShowAchievementsUI();
  }

  private string getAchievementID()
  {
    string achievementId = string.Empty;

    return achievementId;
  }

  /// <summary>
  /// The checks run in ascending order and are not else-if, so the last one that matches wins,
  /// which gives the highest threshold not above number. For example, 250 passes 10 through 200 but
  /// fails 300, so the result is "OrbitJumper_200". Anything under 10 leaves string.Empty.
  /// </summary>
  private string GetIphoneAchievementIDByScore(int number)
  {
    string acheivementId = string.Empty;


    if (number >= 10)
    {
      acheivementId = "OrbitJumper_10";
    }
    if (number >= 20)
    {
      acheivementId = "OrbitJumper_20";
    }
    if (number >= 40)
    {
      acheivementId = "OrbitJumper_40";
    }
    if (number >= 60)
    {
      acheivementId = "OrbitJumper_60";
    }
    if (number >= 100)
    {
      acheivementId = "OrbitJumper_100";
    }
    if (number >= 150)
    {
      acheivementId = "OrbitJumper_150";
    }
    if (number >= 200)
    {
      acheivementId = "OrbitJumper_200";
    }
    if (number >= 300)
    {
      acheivementId = "OrbitJumper_300";
    }
    if (number >= 500)
    {
      acheivementId = "OrbitJumper_500";
    }
    if (number >= 750)
    {
      acheivementId = "OrbitJumper_750";
    }
    if (number >= 1000)
    {
      acheivementId = "OrbitJumper_1000";
    }

    return acheivementId;
  }

  /// <summary>
  /// Uses the same last-match-wins pattern as the score table. For example, 75 passes 10 and 50 but
  /// fails 100, so the result is "Played_50_Times".
  /// </summary>
  private string GetIphoneAchievementIDByGamePlay(int number)
  {
    string acheivementId = string.Empty;

    if (number >= 10)
    {
      acheivementId = "Played_10_Times";
    }
    if (number >= 50)
    {
      acheivementId = "Played_50_Times";
    }
    if (number >= 100)
    {
      acheivementId = "Played_100_Times";
    }
    if (number >= 200)
    {
      acheivementId = "Played_200_Times";
    }

    return acheivementId;
  }


  /// <summary>
  /// Each number from 1 to 30 maps to its own id; any other number leaves string.Empty.
  /// </summary>
  private string GetAndroidAchievementID(int number)
  {
    string acheivementId = string.Empty;

    switch (number)
    {
      case 1:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_01";
          break;
        }
      case 2:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_02";
          break;
        }
      case 3:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_03";
          break;
        }
      case 4:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_04";
          break;
        }
      case 5:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_05";
          break;
        }
      case 6:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_06";
          break;
        }
      case 7:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_07";
          break;
        }
      case 8:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_08";
          break;
        }
      case 9:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_09";
          break;
        }
      case 10:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_10";
          break;
        }
      case 11:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_11";
          break;
        }
      case 12:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_12";
          break;
        }
      case 13:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_13";
          break;
        }
      case 14:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_14";
          break;
        }
      case 15:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_15";
          break;
        }
      case 16:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_16";
          break;
        }
      case 17:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_17";
          break;
        }
      case 18:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_18";
          break;
        }
      case 19:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_19";
          break;
        }
      case 20:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_20";
          break;
        }
      case 21:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_21";
          break;
        }
      case 22:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_22";
          break;
        }
      case 23:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_23";
          break;
        }
      case 24:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_24";
          break;
        }
      case 25:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_25";
          break;
        }
      case 26:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_26";
          break;
        }
      case 27:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_27";
          break;
        }
      case 28:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_28";
          break;
        }
      case 29:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_29";
          break;
        }
      case 30:
        {
          acheivementId = "ANDROID_ACHIEVEMENT_ID_30";
          break;
        }
    }

    return acheivementId;
  }

  /// <summary>
  /// Only the counter that matches isScoreBased is consulted; the other argument is ignored.
  /// </summary>
  public void ReportAchievement(bool isScoreBased, int score, int gameplay)
  {
    string acheivementId = string.Empty;


    if (isScoreBased)
      acheivementId = GetIphoneAchievementIDByScore(score);
    else
      acheivementId = GetIphoneAchievementIDByGamePlay(gameplay);

    // Progress 100 reports the chosen achievement as fully complete, and the result goes to
    // SuccessAchievement.
    Social.ReportProgress(acheivementId, 100, SuccessAchievement);
  }

  public void SuccessAchievement(bool isSuccess)
  {
    // Reloading only after a confirmed report keeps the local completed flags in step with the
    // platform.
    if (isSuccess)
    {
      LoadAchievements();
    }
  }
}
