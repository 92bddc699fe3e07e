/*
 * Moves the camera to its zoomed spot over one second and then starts the game from the menu;
 * isMovementComplete is false while that move runs.
 */
using UnityEngine;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;
    public bool isMovementComplete;
    public Transform ZoomedPos;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void DisableSmoothFollow ()
    {
        // Killing the camera's tweens also cancels an unfinished zoom, whose completion callback
        // then never runs.
        transform.DOKill();
    }

    public void AssignZoomedPos ()
    {
        // Input waits for this move; on arrival the game may start.
        isMovementComplete = false;
        transform.DOLocalMove(ZoomedPos.localPosition, 1, false).OnComplete(() => {
            isMovementComplete = true;
            GameManager.instance.StartGameFromMenu();
        });
    }
}
