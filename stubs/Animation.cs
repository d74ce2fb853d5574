// Stand-in for Unity's Animation component and AnimationClip: a clip "plays" for its length in simulated time; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        [Serializable]
        public class ClipEntry
        {
            public string name;
            public AnimationClip clip;
        }

        public List<ClipEntry> clips = new List<ClipEntry>();
        [NonSerialized] ClipEntry playing;
        [NonSerialized] double playStart;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(new ClipEntry { name = newName, clip = clip });
        }

        public AnimationClip GetClip(string clipName)
        {
            ClipEntry e = Find(clipName);
            return e == null ? null : e.clip;
        }

        // Plays the default clip, the first one added.
        public void Play()
        {
            if (clips.Count > 0) Play(clips[0].name);
        }

        public void Play(string clipName)
        {
            ClipEntry e = Find(clipName);
            if (e == null)
            {
                Debug.Log("Animation on " + name + ": no clip named " + clipName);
                return;
            }
            playing = e;
            playStart = Engine.time;
        }

        /// <summary>
        /// Switches to the clip at once with no blend, unlike Unity, which fades over 0.3 seconds
        /// by default.
        /// </summary>
        public void CrossFade(string clipName)
        {
            Play(clipName);
        }

        public void Stop()
        {
            playing = null;
        }

        public bool IsPlaying(string clipName)
        {
            return isPlaying && playing.name == clipName;
        }

        public bool isPlaying
        {
            // Playback ends after one clip length whatever the wrap mode, unlike Unity, where a
            // looping clip keeps playing.
            get { return playing != null && playing.clip != null && Engine.time < playStart + playing.clip.length; }
        }

        ClipEntry Find(string clipName)
        {
            foreach (ClipEntry e in clips)
                if (e.name == clipName) return e;
            return null;
        }
    }
}
