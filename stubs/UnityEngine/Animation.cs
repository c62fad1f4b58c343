// Stand-in for the Unity engine (UnityEngine.Animation, AnimationClip, AnimationState, Animator): holds clips and play state, time runs with the frame loop; nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        float m_Time;
        float m_Stamp;
        bool m_Enabled;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            speed = 1f;
        }

        internal Animation owner { get; private set; }
        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float speed { get; set; }

        public WrapMode wrapMode
        {
            get
            {
                if (m_WrapMode != WrapMode.Default) return m_WrapMode;
                if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
                return owner.wrapMode;
            }
            set { m_WrapMode = value; }
        }
        WrapMode m_WrapMode;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Time = time; m_Stamp = Time.time; m_Enabled = value; }
        }

        // Runs with the frame loop's clock while the state plays.
        public float time
        {
            get { return m_Enabled ? m_Time + (Time.time - m_Stamp) * speed : m_Time; }
            set { m_Time = value; m_Stamp = Time.time; }
        }

        public float normalizedTime
        {
            get { return length == 0f ? 1f : time / length; }
            set { time = value * length; }
        }

        // A clip that neither loops nor clamps ends when its time passes its length.
        internal bool playing
        {
            get
            {
                if (!m_Enabled) return false;
                WrapMode w = wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
                float t = time;
                return speed >= 0f ? t < length : t > 0f;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        string m_Queued;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                StartQueued();
                return StateOf(name);
            }
        }

        public bool isPlaying
        {
            get
            {
                StartQueued();
                foreach (AnimationState s in m_States)
                    if (s.playing) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.playing;
        }

        public IEnumerator GetEnumerator()
        {
            if (clip != null) StateOf(clip.name);
            return new List<AnimationState>(m_States).GetEnumerator();
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(s => s.name == clipName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            m_States.RemoveAll(s => s.clip == clip);
        }

        // The default clip has a state under its own name, as when it is set in the editor.
        AnimationState StateOf(string name)
        {
            AnimationState s = m_States.Find(x => x.name == name);
            if (s == null && clip != null && name == clip.name)
            {
                s = new AnimationState(this, clip, name);
                m_States.Add(s);
            }
            return s;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            m_Queued = null;
            AnimationState s = StateOf(animation);
            if (s == null) return false;
            foreach (AnimationState other in m_States)
                if (other != s) other.enabled = false;
            // A state that already plays goes on without rewinding, as in Unity.
            if (s.playing) return true;
            s.time = s.speed < 0f ? s.length : 0f;
            s.enabled = true;
            return true;
        }

        /// <summary>
        /// CrossFade here switches at once, like Play, and ignores fadeLength. Unity blends from
        /// the old states to the new one over the fade time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        // CompleteOthers: starts when no other state plays (looked at whenever the play state is read).
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                m_Queued = null;
                return Play(animation) ? this[animation] : null;
            }
            m_Queued = animation;
            return StateOf(animation);
        }

        void StartQueued()
        {
            if (m_Queued == null) return;
            foreach (AnimationState s in m_States)
                if (s.playing) return;
            string next = m_Queued;
            m_Queued = null;
            Play(next);
        }

        public void Stop()
        {
            m_Queued = null;
            foreach (AnimationState s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = StateOf(name);
            if (s == null) return;
            s.enabled = false;
            s.time = 0f;
        }

        /// <summary>
        /// Sample does nothing here. Unity applies the current state of every enabled animation to
        /// the object at once.
        /// </summary>
        public void Sample() { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        /// <summary>
        /// IsName here matches only the exact string that was given to Play. Unity also accepts the
        /// layer-qualified name, such as "Base Layer.Idle".
        /// </summary>
        public bool IsName(string name) { return m_Name == name; }
    }

    // Holds its parameters and the state last played; there is no state machine.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        string m_State;

        public float GetFloat(string name)
        {
            float f;
            return m_Floats.TryGetValue(name, out f) ? f : 0f;
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public void SetTrigger(string name) { m_Triggers.Add(name); }

        /// <summary>
        /// The layer and normalizedTime are ignored, and the state name is only stored. Unity
        /// starts the named state at that normalized time on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored here, so every layer reports the one state last played.
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_Name = m_State;
            return info;
        }
    }
}
