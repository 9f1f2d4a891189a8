// A stand-in for the Unity engine (not Unity's code): the scene's objects and components that src/ uses,
// written from what the scripts call and how the engine is documented to behave.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed; // set at the end of the frame in which Destroy was asked
        public virtual string name { get; set; }

        // A destroyed object counts as null, as in the engine.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Gone;
        internal virtual bool Gone => destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original)
        {
            Transform t = Root(original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        // Copies the object with its children into the scene; the copy's Awake runs at once.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = Root(original);
            GameObject copy = source.Copy(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Awake(copy);
            return original is Component c ? copy.components[source.components.IndexOf(c)] : copy;
        }

        static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

        public static void Destroy(Object obj) => Host.doomed.Add(Root(obj));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        // Host side: a prefab lives outside the scene.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            AddComponent<Transform>();
            if (!prefab) Host.objects.Add(this);
        }

        // Host side: a Transform subclass (RectTransform) takes the place of the transform.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                components.Insert(0, transform = t);
            }
            else components.Add(c);
            return c;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.ConvertAll(c => c.CopyTo(copy));
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            Host.objects.Add(copy);
            foreach (Transform child in transform) child.gameObject.Copy(copy.transform);
            return copy;
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();

        public static GameObject FindWithTag(string tag) => Host.objects.Find(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Gone => gameObject.destroyed;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Collider collider => gameObject.collider;
        public AudioSource audio => gameObject.audio;

        // Field for field, as the engine copies a component.
        internal virtual Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component { }

    // World position = parent's position + localPosition; no inherited rotation or scale.
    public class Transform : Component, IEnumerable
    {
        Transform up;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        // Keeps the world position, as the engine does.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = p;
            }
        }

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void LookAt(Vector3 target) => LookAt(target, Vector3.up);

        public void LookAt(Vector3 target, Vector3 up)
        {
            if ((target - position).magnitude > 0) rotation = Quaternion.LookRotation(target - position, up);
        }

        internal override Component CopyTo(GameObject owner)
        {
            Transform t = (Transform)base.CopyTo(owner);
            t.up = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;
        public float drag; // host side: set by the scene
    }

    // An axis-aligned box of the scene's size around the object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1); // host side
    }

    public class AudioClip : Object { }

    public class ParticleSystem : Component { }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) =>
            Host.Print("clip " + clip.name + " at " + position + " volume " + volume);
    }

    // Looks straight down (-y) from its position, 60 degrees of vertical field of view, on an 800x600 screen.
    public class Camera : Component
    {
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = p.z * 0.57735f / 300; // tan 30 degrees over half the screen's height
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 400) * k, c.y - p.z, c.z + (p.y - 300) * k);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            p.z = 1;
            return new Ray(transform.position, ScreenToWorldPoint(p) - transform.position);
        }
    }
}
