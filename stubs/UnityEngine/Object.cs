// Stand-in for the Unity engine: objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    // As in Unity, a reference tests false when it is null.
    public static implicit operator bool(Object obj) => obj is not null;
}

public class GameObject : Object
{
    public string name;
    public string tag = "Untagged";
    internal List<Component> components = new List<Component>();

    // Joins the loaded scene.
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// Only the flag changes here: unlike Unity, which stops sending Update and the other frame
    /// messages to the scripts of an inactive object, this stub keeps sending them.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public bool CompareTag(string tag) => this.tag == tag;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour)
        {
            Engine.Awake(behaviour);
        }
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    // Itself first, then up through its parents.
    public T GetComponentInParent<T>()
    {
        T found = GetComponent<T>();
        return found != null || !transform.parent ? found : transform.parent.GetComponentInParent<T>();
    }

    // Itself first, then down through its children.
    public T GetComponentInChildren<T>()
    {
        T found = GetComponent<T>();
        for (int i = 0; found == null && i < transform.children.Count; i++)
        {
            found = transform.children[i].GetComponentInChildren<T>();
        }
        return found;
    }
}

public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new List<Transform>();

    public Transform parent { get; private set; }

    // Setting it moves the children by as much.
    public Vector3 position
    {
        get;
        set
        {
            foreach (Transform child in children)
            {
                child.position += value - field;
            }
            field = value;
        }
    }

    // z is kept in 0..360.
    public Vector3 eulerAngles
    {
        get;
        // Only this transform turns here, whereas in Unity its children would turn and move with
        // it.
        set => field = new Vector3(value.x, value.y, (value.z % 360 + 360) % 360);
    }

    // Turned by z counterclockwise from (0, 1, 0).
    public Vector3 up
    {
        get
        {
            float radians = eulerAngles.z * System.MathF.PI / 180;
            return new Vector3(-System.MathF.Sin(radians), System.MathF.Cos(radians), 0);
        }
    }

    public void Rotate(Vector3 eulers) => eulerAngles += eulers;

    public void SetParent(Transform newParent)
    {
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
}
