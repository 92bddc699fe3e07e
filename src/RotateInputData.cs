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
        // Convert.ToInt32 throws on non-numeric or out-of-range text; an empty field also fails.
        ringNumber = System.Convert.ToInt32(ringInput.text);
    }

    public void SetRotationType()
    {
        rotationType = System.Convert.ToInt32(rotationTypeInput.text);
    }

    public void SetDuration()
    {
        duration = System.Convert.ToInt32(durationInput.text);
    }
}
