using UnityEngine;
using DG.Tweening;

public class TankAnimation : MonoBehaviour
{
    public static TankAnimation instance;
    public Tank CurrentTank;

    void Awake ()
    {
        if (instance == null)
            instance = this;
    }

    public void EnableTank ()
    {
        CurrentTank.gameObject.SetActive(true);
    }

    public void PoseCharacter ()
    {
        CurrentTank.transform.localPosition = Vector3.zero;
        CurrentTank.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// One point places the tank there, facing the stage's tower. Several points are a path: the
    /// tank moves through all but the last, faces the last, then that stage starts.
    /// </summary>
    public void AssignPosition (Vector3[] _posArray)
    {
        if (_posArray.Length == 1) {
            transform.position = _posArray[0];
            FaceTowards(StackManager.instance.defaultPos);
        } else {
            MoveAlong(_posArray, 0);
        }
    }

    void MoveAlong (Vector3[] _path, int _index)
    {
        if (_index == _path.Length - 1) {
            FaceTowards(_path[_index]);
            GameManager.instance.StartSubLevel();
            return;
        }
        transform.DOLocalMove(_path[_index], 0.5f, false).SetEase(Ease.Linear).OnComplete(() => MoveAlong(_path, _index + 1));
    }

    void FaceTowards (Vector3 _target)
    {
        Vector3 direction = _target - transform.position;
        direction.y = 0;
        transform.forward = direction;
    }

    public void SetDefaultPos_EverySubLevelClear ()
    {
        CurrentTank.transform.localPosition = Vector3.zero;
    }
}
