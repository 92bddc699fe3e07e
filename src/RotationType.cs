/// <summary>
/// Ring turn modes; RotateRing_Editor checks for Random and ChangeDirection.
/// </summary>
public enum RotationType
{
    Random,
    ChangeDirection,
    HomogeneousRotation,
    ConstantRotateSpeed,
    Mixed
}
