// Stand-in for the Unity engine, so that the scripts build and run without it: the component
// types that the scripts derive from or hold, and the attributes they put on fields.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Marks a private field that the host fills, as Unity fills it from a scene.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Something placed in a scene, with its Transform made on first use; a Transform is its own.
    /// </summary>
    public class Component
    {
        private Transform _transform;

        public Transform transform
        {
            get
            {
                if (_transform == null)
                {
                    _transform = this as Transform ?? new Transform();
                }
                return _transform;
            }
        }
    }

    /// <summary>
    /// A scripted component; the host sends Awake, Start, Update and OnDestroy by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// A camera that only has its Transform.
    /// </summary>
    public class Camera : Component
    {
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>
    /// Names the field a value was serialized under before.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Something drawn on a canvas.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
    }
}

namespace TMPro
{
    /// <summary>
    /// A text on a canvas.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
