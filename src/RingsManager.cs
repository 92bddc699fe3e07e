/*
 * Shows the current stage's ring pattern and starts, stops or lowers its rings. Each call looks
 * the pattern up again from the level's selected patterns by the current stage number, so it acts
 * on a new stage only after that number has changed.
 */
using UnityEngine;

public class RingsManager : MonoBehaviour
{
    public static RingsManager instance;
    public Material ColliderMat;
    public Material ColliderGlassMat;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    PresetPattern CurrentPattern ()
    {
        return LevelManager.instance.SelectedPatterns[LevelManager.instance.currentPatternNo];
    }

    public void GenerateRings ()
    {
        // The previous stage's pattern is hidden; only the current one shows.
        for (int i = 0; i < transform.childCount; i++) {
            // Patterns moved under this manager by earlier calls are hidden here, the current one
            // too until it is shown again below.
            transform.GetChild(i).gameObject.SetActive(false);
        }

        PresetPattern pattern = CurrentPattern();
        // The pattern keeps its world position when moved under this manager; zeroing its local
        // position then puts it at the manager's origin.
        pattern.transform.SetParent(transform);
        pattern.transform.localPosition = Vector3.zero;
        pattern.gameObject.SetActive(true);
        for (int i = 0; i < pattern.RingList.Count; i++) {
            pattern.RingList[i].RingScaleAnimation();
            pattern.RingList[i].StartRotation();
        }
    }

    public void StopRingsRotation ()
    {
        foreach (RingElement ring in CurrentPattern().RingList)
            ring.StopRotation();
    }

    public void UnpauseRingsRotation ()
    {
        foreach (RingElement ring in CurrentPattern().RingList)
            ring.StartRotation();
    }

    public void GoDown ()
    {
        foreach (RingElement ring in CurrentPattern().RingList)
            ring.GoDown();
    }
}
