/*
 * Keeps the current stage's balls along with the input and fever flags. GenerateBalls rebuilds the
 * row of balls from the stage's hit count. The other methods switch input on or off, stop the
 * balls' tweens, show or hide the fire button and empty the fever bar.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BallsManager : MonoBehaviour
{
    public static BallsManager instance;
    public bool isFeverExtended;
    public bool isInputEnabled;
    public float feverBar;
    public GameObject BallPrefab;
    public GameObject FireBtn;
    List<GameObject> balls = new List<GameObject>();

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void ResetBar ()
    {
        feverBar = 0;
    }

    public void GenerateBalls ()
    {
        // Old balls go first, so each call replaces the row instead of adding to it.
        foreach (GameObject ball in balls)
            Destroy(ball);
        balls.Clear();

        // One ball for each hit the stage's tower takes, lined up behind the cannon.
        int ballCount = LevelManager.instance.HitValuesArray[LevelManager.instance.currentPatternNo];
        for (int i = 0; i < ballCount; i++) {
            GameObject ball = Instantiate(BallPrefab);
            ball.transform.SetParent(transform, false);
            // Balls sit 0.5 apart along the negative forward direction: ball 0 at the origin, ball
            // 4 two units back.
            ball.transform.localPosition = transform.forward * (-0.5f * i);
            ball.SetActive(true);
            balls.Add(ball);
        }
    }

    public void GenerateBalls_Continue ()
    {
        GenerateBalls();
    }

    public void StartInput ()
    {
        isInputEnabled = true;
    }

    public void StopInput ()
    {
        isInputEnabled = false;
    }

    /// <summary>
    /// DOKill stops each ball's running tweens where they are.
    /// </summary>
    public void StopAllBalls ()
    {
        foreach (GameObject ball in balls)
            ball.transform.DOKill();
    }

    public void ActivateFireBtn (bool isActive, bool isResetBar)
    {
        FireBtn.SetActive(isActive);
        if (isResetBar)
            ResetBar();
    }
}
