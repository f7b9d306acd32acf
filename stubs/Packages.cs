// A plain stand-in for Unity's UI, scene manager and event system, TextMesh Pro, Cinemachine and
// Unity.Mathematics, not those packages: the members that src/ calls and the example sets up.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => calls.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the index; unlike Unity, no scene loads and the current objects stay.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.sceneAsked = sceneBuildIndex;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : Behaviour { }
}

namespace Cinemachine
{
    public class CinemachineComponentBase { }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f, m_ScreenY = 0.5f;
    }

    public class CinemachineVirtualCamera : Behaviour
    {
        private readonly List<CinemachineComponentBase> parts = new List<CinemachineComponentBase>();
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => parts.OfType<T>().FirstOrDefault();

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            var part = new T();
            parts.Add(part);
            return part;
        }
    }
}

namespace Unity.Mathematics
{
    public struct quaternion
    {
        public float x, y, z, w;
        public static quaternion identity => new quaternion { w = 1 };
        public static implicit operator Quaternion(quaternion q) => new Quaternion { x = q.x, y = q.y, z = q.z, w = q.w };
    }
}
