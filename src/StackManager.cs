/*
 * Replaces the stage's tower with a copy of a chosen template, turns on its gem or chest with that
 * stage's hit value, raises it into place and keeps it spinning. isStackOut is true only from the
 * end of the rise until the tower is cleared.
 */
using UnityEngine;
using DG.Tweening;

public class StackManager : MonoBehaviour
{
    public static StackManager instance;
    public Vector3 defaultPos;
    public int stackSkinsCounter;
    public GameObject[] StackTowerArray;
    public bool isStackOut;
    public int stackHitCount;
    GameObject currentTower;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void AssignCurrentTower (int skin, int hitCount)
    {
        ClearStack();
        stackHitCount = hitCount;

        currentTower = Instantiate(StackTowerArray[skin]);
        // The copy starts 5 below its resting spot and rises to it over one second.
        currentTower.transform.position = defaultPos - new Vector3(0, 5, 0);
        currentTower.SetActive(true);

        // The gem tops every stage but the last, which the chest tops.
        bool isLastStage = LevelManager.instance.currentPatternNo == LevelManager.instance.subLevelCount - 1;
        for (int i = 0; i < currentTower.transform.childCount; i++) {
            Gem reward = currentTower.transform.GetChild(i).GetComponent<Gem>();
            // With three stages, stage index 2 is last and shows the chest, while stages 0 and 1
            // show the gem; children without a Gem are skipped.
            if (reward != null && reward.isGem != isLastStage) {
                reward.hitCount = LevelManager.instance.RewardHitValuesArray[LevelManager.instance.currentPatternNo];
                reward.gameObject.SetActive(true);
            }
        }

        // The tower rises into place, then spins until the reward is won.
        Transform tower = currentTower.transform;
        tower.DOLocalMove(defaultPos, 1, false).OnComplete(() => {
            // One linear turn every 4 seconds, looping without end.
            tower.DOLocalRotate(new Vector3(0, 360, 0), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            isStackOut = true;
            GameManager.instance.StartGameFromMenu();
        });
    }

    public void ClearStack ()
    {
        if (currentTower != null)
            Destroy(currentTower);
        isStackOut = false;
    }

    public void StopRotation ()
    {
        // DOKill stops the spin, and also a rise still running, whose callback then does not run.
        currentTower.transform.DOKill();
    }
}
