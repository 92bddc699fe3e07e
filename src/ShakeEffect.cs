/*
 * Shifts its object 0.1 right and up over 0.05 seconds and back, a short shake.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeEffect : MonoBehaviour
{
    public void EnableLiteShake ()
    {
        // Out and back once.
        transform.DOLocalMove(transform.localPosition + new Vector3(0.1f, 0.1f, 0), 0.05f, false).SetLoops(2, LoopType.Yoyo);
    }
}
