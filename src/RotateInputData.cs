using UnityEngine;
using UnityEngine.UI;

public class RotateInputData : MonoBehaviour
{
    public int ringNumber;
    public int rotationType;
    public int duration;

    public InputField ringInput;
    public InputField rotationTypeInput;
    public InputField durationInput;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetRingNumber()
    {
        // An empty field or text that is no whole number keeps the value set before.
        if (int.TryParse(ringInput.text, out int value))
            ringNumber = value;
    }

    public void SetRotationType()
    {
        if (int.TryParse(rotationTypeInput.text, out int value))
            rotationType = value;
    }

    public void SetDuration()
    {
        if (int.TryParse(durationInput.text, out int value))
            duration = value;
    }
}
