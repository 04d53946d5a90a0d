/*
 * Turns this object about the world x axis through the origin, 180 degrees per trigger, spread
 * over frames. Enabled instances register RotateStart in a shared static list that RotateAll calls
 * with one x.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldRotate : MonoBehaviour
{
    private delegate void RotateFunc(float Pos_X);
    private static List<RotateFunc> Rot_Func_List = new List<RotateFunc>();

    public static void RotateAll(float Pos_X)
    {
        int count = Rot_Func_List.Count;
        for (int i = 0; i < count; i++)
        {
            Rot_Func_List[i](Pos_X);
        }
    }

    [Header("中心から回転基準までのxの距離")]
    public float Offset_X = -0.5f;

    private float Rot_Angle;

    /// <summary>
    /// Queues a turn when Pos_X is at or left of the reference x: x 3, scale 2 and offset -0.5 give
    /// 2, so 1.5 triggers; repeated triggers add up.
    /// </summary>
    public void RotateStart(float Pos_X)
    {
        float Start_Pos_X = transform.position.x + transform.localScale.x * Offset_X;
        if (Pos_X > Start_Pos_X) return;
        Rot_Angle += Twist.ANGLE;
    }

    private void OnEnable()
    {
        Rot_Func_List.Add(RotateStart);
    }

    private void OnDisable()
    {
        Rot_Func_List.Remove(RotateStart);
    }

    // Start is called before the first frame update
    void Start()
    {
        Rot_Angle = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Rot_Angle <= 0.0f) return;

        float deltaAngle = Twist.SPEED * Time.deltaTime;
        
        // Clamping the last step makes the total turn equal the queued angle exactly.
        if (deltaAngle > Rot_Angle)
        {
            deltaAngle = Rot_Angle;
            Rot_Angle = 0.0f;
        }
        else
        {
            Rot_Angle -= deltaAngle;
        }

        Vector3 Axis_Position = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 Axis_Vector = new Vector3(1.0f, 0.0f, 0.0f);

        transform.RotateAround(Axis_Position, Axis_Vector, deltaAngle);
    }
}
