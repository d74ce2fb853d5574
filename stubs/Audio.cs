// Stand-in for Unity's AudioSource and AudioClip: silent, a clip "plays" for its length in simulated time.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.length = (float)lengthSamples / frequency;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] AudioClip started;
        [NonSerialized] double startTime;
        [NonSerialized] AudioClip oneShot;
        [NonSerialized] double oneShotStart;

        public void Play()
        {
            started = clip;
            startTime = Engine.time;
        }

        public void Stop()
        {
            started = null;
            oneShot = null;
        }

        public void PlayOneShot(AudioClip shot)
        {
            oneShot = shot;
            oneShotStart = Engine.time;
        }

        // The main clip if it is playing (changing clip stops it, as in Unity), else the last
        // one-shot while it lasts, else null.
        public AudioClip playingClip
        {
            get
            {
                if (started != null && started == clip && (loop || Engine.time < startTime + started.length)) return started;
                if (oneShot != null && Engine.time < oneShotStart + oneShot.length) return oneShot;
                return null;
            }
        }

        public bool isPlaying
        {
            get { return playingClip != null; }
        }
    }
}
