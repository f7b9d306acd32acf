// A plain stand-in for the Unity engine's Animator, not the engine: it keeps its parameters and plays
// the clips that the host gives it, calling their animation events by name.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A state of the animator asset: the trigger or bool that starts it, its length, its events.</summary>
    public class AnimationClip
    {
        public string name, parameter;
        public bool trigger;
        public float length;
        public (float time, string method)[] events;

        public AnimationClip(string name, string parameter, bool trigger, float length, params (float, string)[] events)
        {
            this.name = name; this.parameter = parameter; this.trigger = trigger; this.length = length; this.events = events;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [System.NonSerialized] Dictionary<string, bool> values = new Dictionary<string, bool>();
        [System.NonSerialized] AnimationClip playing;
        [System.NonSerialized] float time;

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => values[name] = true;
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = playing?.name };

        internal void Step(float dt)
        {
            if (playing != null && !playing.trigger && !GetBool(playing.parameter)) playing = null;
            if (playing == null)
            {
                playing = clips.Find(c => GetBool(c.parameter));
                if (playing == null) return;
                if (playing.trigger) values[playing.parameter] = false;
                time = -1;
            }
            float from = time;
            time = System.Math.Max(time, 0) + dt;
            foreach (var (at, method) in playing.events)
                if (at > from && at <= time) Host.Send(gameObject, method);
            if (time < playing.length) return;
            time = -1;
            if (playing.trigger) playing = null;
        }
    }
}
