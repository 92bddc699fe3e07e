/*
 * Runs a target that is hit until its hitCount reaches zero, in one of two forms chosen by isGem.
 * A gem form adds one to the saved "Gem" count, destroys itself and reports a sub-level clear. The
 * other form recolours each hit's particles from the current stack palette, then spins upward,
 * drops back, swings its door open, awards 5 to 9 gems and reports the clear one second later.
 * These steps are chained through tween completion callbacks and Invoke delays, so their durations
 * set the pacing.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;

public class Gem : MonoBehaviour
{
    public bool isGem;
    public GameObject DoorSkeleton;
    public GameObject DoorMiddle;
    public GameObject DoorInside;
    public GameObject BodySkeleton;
    public GameObject BodyMiddle;
    public int hitCount;
    Vector3 defaultPos;
    Vector3 UpperPos;
    public GameObject[] GemsForAnimArray;
    Color32[] particleColorArray;
    int colorCounter;

    // Use this for initialization
    void Start ()
    {
        SetAnimPos();

        if (!isGem) {
            // The particle palette copies the stack colours with alpha set to 200. Gems skip this
            // step because they always use cyan.
            particleColorArray = new Color32[ColorManager.instance.CurrentColorObj.StackArray.Length];
            for (int i = 0; i < particleColorArray.Length; i++) {
                particleColorArray[i] = ColorManager.instance.CurrentColorObj.StackArray[i];
                particleColorArray[i].a = 200;
            }
        }
	}

    public void SetAnimPos ()
    {
        defaultPos = transform.localPosition;
        UpperPos = defaultPos + new Vector3(0, 0.5f, 0);
    }

    public void AssignMat (Material[] _matArray)
    {
        if (!isGem) {
            // The array needs at least two materials: index 0 covers the skeleton parts, and index
            // 1 covers the middle and inside parts.
            DoorSkeleton.GetComponent<MeshRenderer>().material = _matArray[0];
            DoorMiddle.GetComponent<MeshRenderer>().material = _matArray[1];
            DoorInside.GetComponent<MeshRenderer>().material = _matArray[1];
            BodySkeleton.GetComponent<MeshRenderer>().material = _matArray[0];
            BodyMiddle.GetComponent<MeshRenderer>().material = _matArray[1];
        }
    }

    public void Hit ()
    {
        hitCount--;
        if (!isGem) {
            Particles_Manager.instance.Play_RightHit_Particle(Particles_Manager.instance.CubeParticleRef.GetComponent<MeshFilter>().sharedMesh, particleColorArray[colorCounter], transform.eulerAngles.y, new Vector3(transform.position.x, -1.2f, transform.position.z), new Vector3(2.1f, 2.1f, 2.1f));
            
            // The colour index wraps around. With three colours, successive hits use 0, 1, 2, 0.
            colorCounter++;
            if (colorCounter >= particleColorArray.Length) {
                colorCounter = 0;
            }
        }
        else {
            Particles_Manager.instance.Play_RightHit_Particle(GetComponent<MeshFilter>().sharedMesh, Color.cyan, transform.eulerAngles.y, transform.position, transform.localScale);
        }

        if (hitCount <= 0) {
            StackManager.instance.StopRotation();
            if (isGem) {
                PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem", 0) + 1);
                HUD_Manager.instance.UpdateGemText();
                // Destroy takes effect at the end of the frame, so the clear call that follows
                // still runs.
                Destroy(gameObject);
                SentForLevelClear();
                if (GameManager.instance.isV16_FeverMode || GameManager.instance.isV17_FeverMode_AutoExtended || GameManager.instance.isV17_FeverMode_Auto || GameManager.instance.isV17_FeverMode_Trigger || GameManager.instance.isV110_FeverMode_GoldenBall || GameManager.instance.isV110_FeverMode_GoldenBallFixedCount) {
                    BallsManager.instance.ActivateFireBtn(false, true);
                }
            }
            else {
                StartRotating();
                BallsManager.instance.StopInput();
                BallsManager.instance.ActivateFireBtn(false, true);
            }
        }
    }

    void StartPosAnim()
    {
        transform.DOKill();
        transform.localPosition = defaultPos;
        transform.DOLocalMove(UpperPos, 1, false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    void StartRotating()
    {
        // Tweens with id 50 are killed and the rotation is reset, so the spin always starts from
        // zero.
        DOTween.Kill(50);
        transform.localEulerAngles = Vector3.zero;
        if (GameManager.instance.isV110_MovementFaster) {
            // Each rise lasts slightly less than its spin (0.9849 vs 1.005 s, or 1.47 vs 1.5 s),
            // so the rise plus the short drop roughly matches the spin time.
            transform.DOLocalRotate(new Vector3(0, 1695, 0), 1.005f, RotateMode.FastBeyond360).SetEase(Ease.InSine).SetId(50);
            transform.DOLocalMove(transform.localPosition + new Vector3(0, 2.5f, 0), 0.9849f, false)
                .SetEase(Ease.InSine)
                .OnComplete (() => BackToNormalPos());
        }
        else {
            transform.DOLocalRotate(new Vector3(0, 1695, 0), 1.5f, RotateMode.FastBeyond360).SetEase(Ease.InSine).SetId(50);
            transform.DOLocalMove(transform.localPosition + new Vector3(0, 2.5f, 0), 1.47f, false)
                .SetEase(Ease.InSine)
                .OnComplete (() => BackToNormalPos());
        }
    }

    void BackToNormalPos()
    {
        if (GameManager.instance.isV110_MovementFaster) {
            // This subtracts the same 2.5 units from the raised position, which returns the object
            // to where the rise started.
            transform.DOLocalMove(transform.localPosition - new Vector3(0, 2.5f, 0), 0.0335f, false)
                .SetEase(Ease.InSine)
                .OnComplete (() => OpenDoor());
        }
        else {
            transform.DOLocalMove(transform.localPosition - new Vector3(0, 2.5f, 0), 0.05f, false)
                .SetEase(Ease.InSine)
                .OnComplete (() => OpenDoor());
        }
    }

    void OpenDoor()
    {
        CustomHaptic.instance.Trigger_Heavy();
        CameraManager.instance.GetComponent<ShakeEffect>().EnableLiteShake();
        if (GameManager.instance.isV110_MovementFaster) {
            DoorSkeleton.transform.DOLocalRotate(new Vector3(0, 0, 240), 0.335f, RotateMode.Fast).SetEase(Ease.OutSine);
        }
        else {
            DoorSkeleton.transform.DOLocalRotate(new Vector3(0, 0, 240), 0.5f, RotateMode.Fast).SetEase(Ease.OutSine);
        }
        // The door swing begins first, and the gems are revealed 0.3 s into it.
        Invoke("StartGemAnim", 0.3f);
    }

    void StartGemAnim()
    {
        // GemsForAnimArray must have at least one entry. Hiding its first element's parent hides
        // the displayed gems.
        GemsForAnimArray[0].transform.parent.gameObject.SetActive(false);
        // The integer Random.Range excludes the upper bound, so 5 to 9 gems are added.
        PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem", 0) + Random.Range(5,10));
        HUD_Manager.instance.UpdateGemText();
        Invoke("SentForLevelClear", 1);
        GetComponent<BoxCollider>().enabled = false;
        Particles_Manager.instance.Play_DiamondCollect(transform.position + new Vector3(0,1,0));
        Particles_Manager.instance.Play_ConfettiParticles(BaseManager.instance.BaseArray[LevelManager.instance.currentPatternNo].ConfettiParticlePos);
        AudioManager.instance.PlayLevelClearSound();
    }

    void SentForLevelClear()
    {
        GameManager.instance.SubLevelClear();
    }
}
