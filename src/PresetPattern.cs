/*
 * One ring pattern: its rings and a hit counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class PresetPattern : MonoBehaviour
{
    public List<RingElement> RingList;
    public int HitCounter;
}
