// Stand-in for Unity, not the engine: an animator that plays named states from clips the scene gives it.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What the animator controller would say of one state: its length, whether it loops, its events,
    /// and for a clip that ends, the state it moves on to.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length = 1;
        public bool isLooping = true;
        public AnimationEvent[] events = new AnimationEvent[0];
        public string next;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public bool applyRootMotion;

        /// <summary>
        /// Given by the scene; the first is the default state. A state with no clip here loops and has no events.
        /// </summary>
        public AnimationClip[] clips = new AnimationClip[0];
        AnimationClip m_Clip;
        float m_Time;
        bool m_Ended;
        int m_Plays;

        AnimationClip current
        {
            get
            {
                if (m_Clip == null)
                {
                    Play(clips.Length > 0 ? clips[0].name : "Idle");
                }
                return m_Clip;
            }
        }

        public void Play(string stateName)
        {
            m_Clip = clips.FirstOrDefault(c => c.name == stateName) ?? new AnimationClip { name = stateName };
            m_Time = 0;
            m_Ended = false;
            m_Plays++;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = current.name };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = current } };
        }

        /// <summary>
        /// Moves the clip on by speed times dt, sending each event it passes to every script on this
        /// object; an event that plays another state ends the step.
        /// </summary>
        internal void Advance(float dt)
        {
            var clip = current;
            float from = m_Time;
            float to = m_Time + dt * speed;
            int plays = m_Plays;
            while (!m_Ended)
            {
                bool ends = to >= clip.length;
                foreach (var e in clip.events.Where(e => e.time >= from && (e.time < to || ends && e.time <= clip.length)))
                {
                    Engine.SendAll(gameObject, e.functionName);
                    if (plays != m_Plays || !gameObject.activeInHierarchy)
                    {
                        return;
                    }
                }
                if (!ends)
                {
                    m_Time = to;
                }
                else if (clip.next != null)
                {
                    Play(clip.next);
                }
                else if (!clip.isLooping || clip.length <= 0)
                {
                    m_Time = clip.length;
                    m_Ended = true;
                }
                else
                {
                    from = 0;
                    to -= clip.length;
                    continue;
                }
                return;
            }
        }
    }
}
