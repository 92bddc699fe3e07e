/*
 * Writes the score, the current stage's hit count and the saved gem total into their texts, and
 * rebuilds the row of stage dots for the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_Manager : MonoBehaviour
{
    public static HUD_Manager instance;
    public Text scoreText;
    public Text hitCountText;
    public Text gemText;
    public Transform DotsParent;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void CreateDots ()
    {
        // One dot for each stage of the level.
        for (int i = 0; i < DotsParent.childCount; i++) {
            // Destroy takes effect at the end of the frame, so childCount stays the same through
            // the loop and every old dot is reached by index.
            Destroy(DotsParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < LevelManager.instance.subLevelCount; i++) {
            new GameObject("Dot_" + i).transform.SetParent(DotsParent, false);
        }
    }

    public void UpdateScoreText ()
    {
        scoreText.text = GameManager.instance.score.ToString();
    }

    public void SetHitCountValues ()
    {
        hitCountText.text = LevelManager.instance.HitValuesArray[LevelManager.instance.currentPatternNo].ToString();
    }

    public void UpdateGemText ()
    {
        gemText.text = PlayerPrefs.GetInt("Gem", 0).ToString();
    }
}
