// Stand-in for the Unity engine, written from what src/ calls: game objects and their components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// The new object belongs to the loaded scene, or to the one being built.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Call(component, "Awake");
            Engine.Call(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// This stub has no inactive objects, so it finds any object of that name, the earliest
        /// created first; Unity's Find returns only active ones.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.Find(o => o.name == name);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform
    {
        /// <summary>
        /// A field in this stub, so code such as Engine's Step can assign one component in place;
        /// in Unity position is a property that returns a copy.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Turns position and rotation by angle degrees about the axis through point.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public enum ForceMode
    {
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float drag;
        internal HashSet<Collider> touching = new HashSet<Collider>();

        public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);
    }

    public class Collider : Component
    {
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Mesh
    {
        private Vector3[] storedVertices = new Vector3[0];
        private Vector3[] storedNormals = new Vector3[0];

        public Vector3[] vertices { get => (Vector3[])storedVertices.Clone(); set => storedVertices = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])storedNormals.Clone(); set => storedNormals = (Vector3[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
