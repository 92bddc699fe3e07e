/*
 * Holds one stage's anchor points and its static collider, all set from outside.
 */
using UnityEngine;

public class Base : MonoBehaviour
{
    public Transform StackPos;
    public Transform TankPos;
    public Transform MiddlePos;
    public Transform ConfettiParticlePos;
    public BoxCollider StaticCollider;
}
