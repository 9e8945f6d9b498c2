// Stand-in for the Unity engine: base of every engine object, with the engine's cloning and
// deferred destruction.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Clones the whole GameObject that holds original, with its components and children, puts
        /// the clone under parent and returns the clone's counterpart of original.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Clone(source, parent);
            clone.name = source.name + "(Clone)";
            if (original is GameObject)
            {
                return (T)(Object)clone;
            }
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name);
            clone.SetActive(source.activeSelf);
            clone.transform.SetParent(parent);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.sizeDelta = source.transform.sizeDelta;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component copy = (Component)source.components[i].MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                clone.components.Add(copy);
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                Clone(source.transform.GetChild(i).gameObject, clone.transform);
            }
            return clone;
        }

        /// <summary>
        /// As in the engine, the object goes at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject ?? ((Component)obj).gameObject;
            Engine.toDestroy.Add(gameObject);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }
}
