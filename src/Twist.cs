/*
 * Starts every registered field twist at centerX and field rotation from centerX plus offsetX.
 */
using UnityEngine;

public class Twist
{
    public const float ANGLE = 180.0f;
    public const float TIME = 1.0f;
    public const float SPEED = 180.0f;

    public static void Start(float centerX,float offsetX)
    {
        FieldTwist.TwistAll(centerX);
        FieldRotate.RotateAll(centerX + offsetX);
    }
}
