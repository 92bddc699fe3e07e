using UnityEngine;

public class BaseManager : MonoBehaviour
{
    public static BaseManager instance;
    public Base[] BaseArray;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void SetAllBase ()
    {
        // One base for each stage of the level; the rest are hidden.
        for (int i = 0; i < BaseArray.Length; i++) {
            BaseArray[i].gameObject.SetActive(i < LevelManager.instance.subLevelCount);
        }
    }

    public void SetStaticCollider ()
    {
        BaseArray[LevelManager.instance.currentPatternNo].StaticCollider.gameObject.SetActive(true);
    }
}
