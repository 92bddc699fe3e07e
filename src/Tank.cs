/*
 * Holds a tank's name, set by the scene builder.
 */
using UnityEngine;

public class Tank : MonoBehaviour
{
    public string myName;
}
