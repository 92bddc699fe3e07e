using UnityEngine;

/// <summary>
/// Turns the ring about y, one full turn each rotationDuration seconds, while it rotates.
/// ChangeDirection reverses at each full turn and Random picks its direction there; the other types
/// keep one direction.
/// </summary>
public class RotateRing_Editor : MonoBehaviour
{
    public int rotationType;
    public int rotationDuration;
    bool isRotating;
    int direction = 1;
    float turnedAngle;

    public void StartRotation ()
    {
        isRotating = true;
    }

    public void StopRotation ()
    {
        isRotating = false;
    }

    void Update ()
    {
        if (!isRotating)
            return;

        float step = 360f * Time.deltaTime / rotationDuration;
        transform.localEulerAngles += new Vector3(0, direction * step, 0);
        turnedAngle += step;
        if (turnedAngle >= 360) {
            turnedAngle -= 360;
            if (rotationType == (int)RotationType.ChangeDirection)
                direction = -direction;
            else if (rotationType == (int)RotationType.Random)
                direction = Random.Range(0, 2) == 0 ? -1 : 1;
        }
    }
}
