// Stand-in for the Unity engine's components that the scripts use: sprites and their renderer,
// TextMesh, Animation with named clips and events, Animator, AudioSource, ParticleSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Art is a blank placeholder: a sprite is just its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>A named clip: a length and the events that call functions on the object's scripts.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip(string name, float length, params (float time, string function)[] events)
        {
            this.name = name;
            this.length = length;
            foreach (var e in events) this.events.Add(new AnimationEvent { time = e.time, functionName = e.function });
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip playingClip;
        [NonSerialized] double startTime;
        [NonSerialized] int nextEvent;
        [NonSerialized] int plays;

        /// <summary>Adds a clip; the first one added is the default clip.</summary>
        public void AddClip(AnimationClip added)
        {
            clips.Add(added);
            if (clip == null) clip = added;
        }

        public AnimationClip GetClip(string name) => clips.FirstOrDefault(c => c.name == name);

        public bool isPlaying => playingClip != null && Host.time - startTime < playingClip.length;

        public bool IsPlaying(string name) => isPlaying && playingClip.name == name;

        public bool Play() => Start(clip);

        /// <summary>Stops the other clips (their events don't fire) and starts this one.</summary>
        public bool Play(string name) => Start(GetClip(name));

        bool Start(AnimationClip c)
        {
            if (c == null || !gameObject.activeInHierarchy) return false;
            playingClip = c;
            startTime = Host.time;
            nextEvent = 0;
            plays++;
            if (!Host.animations.Contains(this)) Host.animations.Add(this);
            return true;
        }

        public void Stop()
        {
            playingClip = null;
            Host.animations.Remove(this);
        }

        internal void Tick()
        {
            var c = playingClip;
            int play = plays;
            double elapsed = Host.time - startTime + 1e-6;
            var due = c.events.OrderBy(e => e.time).ToList();
            while (nextEvent < due.Count && due[nextEvent].time <= elapsed)
            {
                Host.SendMessage(gameObject, due[nextEvent++].functionName);
                if (plays != play || playingClip != c || destroyed || !gameObject.activeInHierarchy) return;
            }
            if (elapsed >= c.length) Stop();
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, int> integers = new Dictionary<int, int>();
        int state;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (char ch in name) h = h * 31 + ch;
                return h;
            }
        }

        public void SetInteger(int id, int value) => integers[id] = value;
        public void Play(int stateNameHash, int layer, float normalizedTime) => state = stateNameHash;
    }

    /// <summary>Sound is a blank placeholder: a source plays for its clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public float clipLength = 0.5f;
        public bool loop;
        public float volume = 1;
        [NonSerialized] double startTime = double.NegativeInfinity;
        [NonSerialized] bool playing;

        public bool isPlaying => playing && (loop || Host.time - startTime < clipLength);

        public void Play()
        {
            playing = true;
            startTime = Host.time;
            Console.WriteLine("[sound] " + name);
        }
    }

    public class ParticleSystem : Component
    {
        // Particles are not drawn here.
        public void Play() { }
    }
}
