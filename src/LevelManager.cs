/*
 * Builds each level from prefab patterns. CreateNewLevel seeds Unity's Random with the current
 * level number. It then chooses how many sub-levels there are, clones one pattern per sub-level
 * from difficulty pools that depend on the level, and records per-slot hit and reward values.
 * Harder getters sometimes reuse an easier clone with faster rotation, and these speed-ups
 * compound. CheckLevelClear then steps through the slots as each one is finished.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
  public static LevelManager instance;
  /// <summary>
  /// Prefab pools. Only clones of these are placed into SelectedPatterns, so the prefabs themselves
  /// are never altered.
  /// </summary>
  public PresetPattern[] EasyPatterns;
  public PresetPattern[] MediumPatterns;
  public PresetPattern[] HardPatterns;
  public PresetPattern[] ExpertPatterns;
  /// <summary>
  /// Holds live clones. They are destroyed at the start of the next CreateSubLevelCount, before the
  /// array is replaced.
  /// </summary>
  public PresetPattern[] SelectedPatterns;
  public int[] HitValuesArray;
  public int[] RewardHitValuesArray;

  public int subLevelCount;
  public int currentPatternNo;

  // Use this for initialization
  private void Start()
  {
    if (instance == null)
    {
      instance = this;
    }
  }

  /// <summary>
  /// Advances to the next slot and returns true only once the last slot is current. With
  /// subLevelCount 3, the calls give false (0→1), false (1→2), then true.
  /// </summary>
  public bool CheckLevelClear()
  {
    if (currentPatternNo < subLevelCount - 1)
    {
      currentPatternNo++;
      return false;
    }
    return true;
  }

  public void CreateNewLevel()
  {
    // Seeding first makes a given level produce the same Random draws in the two calls that
    // follow. The count must be set before SetPatterns, because SetPatterns sizes its arrays from
    // subLevelCount.
    Random.InitState(PlayerPrefs.GetInt("CurrentLevel", 1));
    CreateSubLevelCount();
    SetPatterns();
  }

  public void CreateSubLevelCount()
  {
    for (int i = 0; i < SelectedPatterns.Length; i++)
    {
      if (SelectedPatterns[i] != null)
        Destroy(SelectedPatterns[i].gameObject);
    }
    currentPatternNo = 0;

    int level = PlayerPrefs.GetInt("CurrentLevel", 1);

    // Uses fixed counts by level range; for example, level 25 gets 4.
    if (GameManager.instance.isV15_Progression)
    {
      if (level <= 5)
      {
        subLevelCount = 2;
      }
      else if (level <= 20)
      {
        subLevelCount = 3;
      }
      else if (level <= 40)
      {
        subLevelCount = 4;
      }
      else
      {
        subLevelCount = 5;
      }
    }
    else
    {
      if (level <= 10)
      {
        subLevelCount = 2;
      }
      else if (level <= 30)
      {
        // Random.Range with ints excludes its upper bound, so this gives 2 or 3 and the next
        // branch gives 2 to 4.
        subLevelCount = Random.Range(2, 4);
      }
      else
      {
        subLevelCount = Random.Range(2, 5);
      }
    }
  }

  public void SetPatterns()
  {
    int level = PlayerPrefs.GetInt("CurrentLevel", 1);
    SelectedPatterns = new PresetPattern[subLevelCount];
    HitValuesArray = new int[subLevelCount];
    RewardHitValuesArray = new int[subLevelCount];

    // Every branch in CreateSubLevelCount gives at least 2 slots, so writing indices 0 and 1 here
    // always fits.
    if (level <= 1)
    {
      SelectedPatterns[0] = GetEasyPattern(0);
      SelectedPatterns[1] = GetEasyPattern(1);
    }
    else if (level < 3)
    {
      // Draws easy prefab index 1 or 2, then an index from 2 to 9, so EasyPatterns needs at least
      // 10 entries.
      SelectedPatterns[0] = GetEasyPattern(Random.Range(1, 3));
      SelectedPatterns[1] = GetEasyPattern(Random.Range(2, 10));
    }
    else if (level < 10)
    {
      for (int i = 0; i < subLevelCount; i++)
      {
        SelectedPatterns[i] = GetEasyPattern();
      }
    }
    else if (level < 20)
    {
      SelectedPatterns[0] = GetEasyPattern();
      SelectedPatterns[1] = GetEasyPattern();

      for (int i = 2; i < subLevelCount; i++)
      {
        SelectedPatterns[i] = GetMediumPattern();
      }
    }
    else if (level < 30)
    {
      SelectedPatterns[0] = GetEasyPattern();

      for (int i = 1; i < subLevelCount; i++)
      {
        if (Random.Range(0, 2) == 0)
        {
          SelectedPatterns[i] = GetEasyPattern();
        }
        else
        {
          SelectedPatterns[i] = GetMediumPattern();
        }
      }
    }
    else if (level < 40)
    {
      SelectedPatterns[0] = GetEasyPattern();
      SelectedPatterns[1] = GetMediumPattern();

      for (int i = 2; i < subLevelCount; i++)
      {
        SelectedPatterns[i] = GetHardPattern();
      }
    }
    else if (level < 50)
    {
      SelectedPatterns[0] = GetEasyPattern();
      SelectedPatterns[1] = GetMediumPattern();

      for (int i = 2; i < subLevelCount; i++)
      {
        // Values 0 to 4 pick medium (50%), 5 to 7 pick hard (30%), and 8 to 9 pick expert (20%).
        int randomValue = Random.Range(0, 10);
        if (randomValue < 5)
        {
          SelectedPatterns[i] = GetMediumPattern();
        }
        else if (randomValue < 8)
        {
          SelectedPatterns[i] = GetHardPattern();
        }
        else
        {
          SelectedPatterns[i] = GetExpertPattern();
        }
      }
    }
    else if (level < 60)
    {
      SelectedPatterns[0] = GetEasyPattern();
      SelectedPatterns[1] = GetMediumPattern();

      for (int i = 2; i < subLevelCount; i++)
      {
        // The split here is 40% medium, 40% hard and 20% expert.
        int randomValue = Random.Range(0, 10);
        if (randomValue < 4)
        {
          SelectedPatterns[i] = GetMediumPattern();
        }
        else if (randomValue < 8)
        {
          SelectedPatterns[i] = GetHardPattern();
        }
        else
        {
          SelectedPatterns[i] = GetExpertPattern();
        }
      }
    }
    else
    {
      SelectedPatterns[0] = GetEasyPattern();
      SelectedPatterns[1] = GetMediumPattern();

      for (int i = 2; i < subLevelCount; i++)
      {
        // The split here is 40% medium, 30% hard and 30% expert.
        int randomValue = Random.Range(0, 10);
        if (randomValue < 4)
        {
          SelectedPatterns[i] = GetMediumPattern();
        }
        else if (randomValue < 7)
        {
          SelectedPatterns[i] = GetHardPattern();
        }
        else
        {
          SelectedPatterns[i] = GetExpertPattern();
        }
      }
    }


    // This runs only after every slot is filled, since each getter sets HitCounter on its own
    // clone.
    for (int a = 0; a < subLevelCount; a++)
    {
      HitValuesArray[a] = SelectedPatterns[a].HitCounter;
    }

    // Every slot rewards 1 except the last, which rewards 20; with 3 slots the array is [1, 1,
    // 20].
    for (int a = 0; a < subLevelCount; a++)
    {
      RewardHitValuesArray[a] = 1;
      if (a == subLevelCount - 1)
      {
        RewardHitValuesArray[a] = 20;
      }
    }
  }

  /// <summary>
  /// The default of -1 picks a random prefab with Random rotation. An explicit index clones that
  /// exact prefab with ChangeDirection rotation. HitCounter is drawn from 38 to 44, plus 9 to 17
  /// when isV110_DiffTowerLength is set.
  /// </summary>
  private PresetPattern GetEasyPattern(int levelNumber = -1)
  {
    PresetPattern pattern;
    if (levelNumber == -1)
    {
      pattern = Instantiate(EasyPatterns[Random.Range(0, EasyPatterns.Length)]);
      for (int i = 0; i < pattern.RingList.Count; i++)
      {
        pattern.RingList[i].rotationType = (int)RotationType.Random;
      }
    }
    else
    {
      pattern = Instantiate(EasyPatterns[levelNumber]);
      for (int i = 0; i < pattern.RingList.Count; i++)
      {
        pattern.RingList[i].rotationType = (int)RotationType.ChangeDirection;
      }
    }

    pattern.HitCounter = Random.Range(38, 45);

    if (GameManager.instance.isV110_DiffTowerLength)
    {
      pattern.HitCounter += Random.Range(9, 18);
    }

    return pattern;
  }

  /// <summary>
  /// One time in three, this reuses an easy clone. Its durations are scaled by 0.95 and truncated,
  /// so 100 becomes 95. Its rotation type and HitCounter are then overwritten, which discards the
  /// easy hit values.
  /// </summary>
  private PresetPattern GetMediumPattern()
  {
    PresetPattern pattern;
    if (Random.Range(0, 3) == 0)
    {
      pattern = GetEasyPattern();

      for (int i = 0; i < pattern.RingList.Count; i++)
      {
        pattern.RingList[i].rotationDuration = (int)(pattern.RingList[i].rotationDuration * 0.95f);
      }
    }
    else
    {
      pattern = Instantiate(MediumPatterns[Random.Range(0, MediumPatterns.Length)]);
    }


    for (int i = 0; i < pattern.RingList.Count; i++)
    {
      pattern.RingList[i].rotationType = (int)RotationType.HomogeneousRotation;
    }

    pattern.HitCounter = Random.Range(32, 42);

    if (GameManager.instance.isV110_DiffTowerLength)
    {
      pattern.HitCounter += Random.Range(6, 12);
    }

    return pattern;
  }

  /// <summary>
  /// Works like GetMediumPattern with a 0.965 scale, applied on top of any medium scaling. A chain
  /// through easy turns 100 into 95 and then 91.
  /// </summary>
  private PresetPattern GetHardPattern()
  {
    PresetPattern pattern;
    if (Random.Range(0, 3) == 0)
    {
      pattern = GetMediumPattern();

      for (int i = 0; i < pattern.RingList.Count; i++)
      {
        pattern.RingList[i].rotationDuration = (int)(pattern.RingList[i].rotationDuration * 0.965f);
      }
    }
    else
    {
      pattern = Instantiate(HardPatterns[Random.Range(0, HardPatterns.Length)]);
    }

    for (int i = 0; i < pattern.RingList.Count; i++)
    {
      pattern.RingList[i].rotationType = (int)RotationType.ConstantRotateSpeed;
    }

    pattern.HitCounter = Random.Range(25, 35);

    if (GameManager.instance.isV110_DiffTowerLength)
    {
      pattern.HitCounter += Random.Range(4, 9);
    }

    return pattern;
  }

  /// <summary>
  /// Applies a 0.98 scale on top of any earlier ones. The full chain through hard, medium and easy
  /// turns 100 into 95, then 91, then 89, and the HitCounter is redrawn from 22 to 30.
  /// </summary>
  private PresetPattern GetExpertPattern()
  {
    PresetPattern pattern;
    if (Random.Range(0, 3) == 0)
    {
      pattern = GetHardPattern();

      for (int i = 0; i < pattern.RingList.Count; i++)
      {
        pattern.RingList[i].rotationDuration = (int)(pattern.RingList[i].rotationDuration * 0.98f);
      }
    }
    else
    {
      pattern = Instantiate(ExpertPatterns[Random.Range(0, ExpertPatterns.Length)]);
    }

    for (int i = 0; i < pattern.RingList.Count; i++)
    {
      pattern.RingList[i].rotationType = (int)RotationType.Mixed;
    }

    pattern.HitCounter = Random.Range(22, 31);

    if (GameManager.instance.isV110_DiffTowerLength)
    {
      pattern.HitCounter += Random.Range(3, 7);
    }

    return pattern;
  }
}
