// Unity エンジンのスタンドイン（このプロジェクトのために書いたもの。Unity ではない）: オブジェクトと階層
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, original.name + "(Clone)", null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in copy.GetComponentsInChildren<Component>(false))
            {
                component.Activated();
            }
            return copy;
        }

        // 子も含めて複製し、Unity がシリアライズするフィールドだけを写す（Dictionary などは写さない）
        static GameObject Copy(GameObject original, string name, Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            foreach (Component component in original.components)
            {
                Component made = component is Transform ? copy.transform : copy.Add(component.GetType());
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(Members))
                    {
                        Type t = field.FieldType;
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && (t.IsValueType || t.IsArray || t == typeof(string) || typeof(Object).IsAssignableFrom(t)))
                        {
                            object value = field.GetValue(component);
                            // A reference to an object or component inside the copied tree still
                            // points at the original, whereas Unity's Instantiate redirects such
                            // references to the matching parts of the clone.
                            field.SetValue(made, value is Array array ? array.Clone() : value);
                        }
                    }
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, child.name, copy.transform);
            }
            return copy;
        }

        // フレームの終わりに消える
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() => Engine.All<T>().ToArray();
    }

    public class GameObject : Object
    {
        // シーンにある全てのオブジェクト（プレハブは含まない）
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                foreach (Component component in GetComponentsInChildren<Component>(false))
                {
                    component.Activated();
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal T[] GetComponentsInChildren<T>(bool includeInactive) => Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // 自身と全ての子孫
        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this);

        // ホスト用
        public T AddComponent<T>() where T : Component
        {
            Component component = Add(typeof(T));
            if (activeInHierarchy)
            {
                component.Activated();
            }
            return (T)component;
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        /// <summary>
        /// Only the getter follows the object here; assigning name on a component stores it apart
        /// and leaves the object's name unchanged, whereas Unity renames the GameObject.
        /// </summary>
        public override string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        // オブジェクトがアクティブになったとき
        internal virtual void Activated()
        {
        }
    }

    // 子は親の位置と回転に付いていく
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // 付け替えてもワールドでの位置と回転は変わらない
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // No scale exists here: world position is the parent's position plus its rotation
            // applied to localPosition, whereas Unity also scales the offset by the parents'
            // scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;

        // ローカル座標系で動かす
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
