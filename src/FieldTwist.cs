/*
 * Twists this object's mesh across a band of world x centred on a trigger point, spreading 180
 * degrees over frames at Twist.SPEED. Enabled instances register TwistStart in a shared static
 * list that TwistAll calls, and Start must cache the mesh filter before Update reshapes the mesh
 * each frame.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class FieldTwist : MonoBehaviour
{
    private delegate void TwistFunc(float Pos_X);
    private static List<TwistFunc> twistFuncList = new List<TwistFunc>();

    public static void TwistAll(float centerX)
    {
        for(int i = 0;i < twistFuncList.Count;i++)
        {
            twistFuncList[i](centerX);
        }
    }

    [Header("ねじれの幅")]
    public float width = 1.0f;

    [Header("ねじれの軸ベクトル")]
    public Vector3 axis = new Vector3(1.0f, 0.0f, 0.0f);

    private float center;
    private float angle;

    private MeshFilter meshFilter;
    private Vector3[] originalVerts;
    private Vector3[] originalNormals;
    private Vector3[] newVerts;
    private Vector3[] newNormals;

    /// <summary>
    /// A new trigger replaces the centre and restarts the full angle rather than adding to a turn
    /// in progress.
    /// </summary>
    public void TwistStart(float centerX)
    {
        center = centerX;
        angle = Twist.ANGLE;
    }

    private void OnEnable()
    {
        twistFuncList.Add(TwistStart);
    }

    private void OnDisable()
    {
        twistFuncList.Remove(TwistStart);
    }

    // Start is called before the first frame update
    void Start()
    {

        // Normalizing keeps the axis length from scaling the per-frame Euler angles.
        axis.Normalize();

        meshFilter = GetComponent<MeshFilter>();
        originalVerts = meshFilter.mesh.vertices;
        originalNormals = meshFilter.mesh.normals;

        newVerts = new Vector3[originalVerts.Length];
        newNormals = new Vector3[originalNormals.Length];
    }

    // Update is called once per frame
    void Update()
    {
        if (angle <= 0.0f) return;

        float deltaAngle = Twist.SPEED * Time.deltaTime;


        if (deltaAngle > angle)
        {
            deltaAngle = angle;
            angle = 0.0f;
        }
        else
        {
            angle -= deltaAngle;
        }

        // Reading the current vertices makes each frame's small rotation build on the last, so
        // with the default x axis, which leaves x unchanged, a vertex ends turned by positionRate
        // times the full angle.
        Vector3[] Verts = meshFilter.mesh.vertices;
        Vector3[] Normals = meshFilter.mesh.normals;

        float startX = center - width * 0.5f;

        for (int i = 0; i < Verts.Length; i++)
        {
            // Vertex x goes to world space by scale and position only: with centre 2 and width 1,
            // startX is 1.5, and world x 1.75 gives rate 0.25, a quarter of each step.
            float positionRate = (Verts[i].x * transform.localScale.x + transform.position.x - startX) / width;

            if (positionRate <= 0.0f)
            {
                newVerts[i] = Verts[i];
                newNormals[i] = Normals[i];
            }
            else
            {
                // Vertices right of the band turn by the full step, so that side moves as one
                // piece.
                if (positionRate > 1.0f) positionRate = 1.0f;

                // Over a whole charge, scale is about 0.998 at the band middle and 1.0 at both ends,
                // slightly narrowing y and z there; this frame takes its share of it.
                float scale = 0.5f - positionRate;
                if (scale < 0.0f) scale = -scale;
                scale /= 0.5f;
                scale *= 0.0019999743f;
                scale += 0.998f;
                scale = 1.0f - (1.0f - scale) * deltaAngle / Twist.ANGLE;

                Quaternion rot = Quaternion.Euler(axis * positionRate * deltaAngle);

                newVerts[i] = rot * Verts[i];
                newNormals[i] = rot * Normals[i];

                newVerts[i].y *= scale;
                newVerts[i].z *= scale;
            }
        }

        meshFilter.mesh.vertices = newVerts;
        meshFilter.mesh.normals = newNormals;
    }
}
