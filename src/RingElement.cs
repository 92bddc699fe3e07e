/*
 * Animates a ring with DOTween and switches the material and visibility of its child meshes. Each
 * movement method first kills the transform's running tweens so a new animation does not compete
 * with an old one. GoDown destroys the ring when its drop ends, and StopFever also ends the blink
 * loop and shows the meshes again.
 */
using UnityEngine;
using DG.Tweening;

public class RingElement : RotateRing_Editor
{
    bool isRingRenderEnable = true;


    private void Start()
    {

    }
    public void RingScaleAnimation()
    {
        transform.DOKill();
        transform.localScale = new Vector3(0.05f, 0.05f, 1.0f);
        // Grows from 0.05 to 0.64 in 0.05 seconds.
        transform.DOScale(new Vector3(0.64f, 0.64f, 1.0f), 0.05f).SetEase(Ease.InOutBounce);
    }

    public void GoDown()
    {
        transform.DOKill();

        Vector3 temp = transform.localPosition;
        // Relative drop: a ring at y 1.0 ends at 0.49.
        temp.y -= 0.51f;
        transform.DOLocalMove(temp, 0.5f, false).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    public void GoUp()
    {
        transform.DOKill();

        Vector3 temp = transform.localPosition;
        // Absolute target, not relative, starting after a 1.5 second delay.
        temp.y = 0.51f;
        transform.DOLocalMove(temp, 0.5f, false).SetEase(Ease.Linear).SetDelay(1.5f);
    }

    public void StartFever()
    {
        ChangeMat(RingsManager.instance.ColliderGlassMat);
    }
    public void StopFever()
    {
        ChangeMat(RingsManager.instance.ColliderMat);
        CancelInvoke("StartBlinking");
        ChangeRenderer(true);
    }

    void StartBlinking()
    {
        // Rescheduled every 0.1 seconds, so the meshes flip visibility at that rate until
        // CancelInvoke stops it.
        isRingRenderEnable = !isRingRenderEnable;
        ChangeRenderer(isRingRenderEnable);

        // Invoke again after 0.1s
        Invoke("StartBlinking", 0.1f);
    }

    public void ChangeMat(Material _mat)
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Each direct child needs a MeshRenderer, or GetComponent returns null and this line
            // throws.
            this.transform.GetChild(i).GetComponent<MeshRenderer>().sharedMaterial = _mat;
        }
    }
    public void ChangeRenderer(bool _isEnable)
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            this.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = _isEnable;
        }
    }
}
