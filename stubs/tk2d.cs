// Stand-in for 2D Toolkit (tk2dSprite, tk2dTextMesh, tk2dSpriteAnimator): values only, nothing is drawn.
using System;
using UnityEngine;

public class tk2dSprite : Behaviour
{
    public Color color = Color.white;
    string currentSprite;

    public string spriteName
    {
        get { return currentSprite; }
    }

    public void SetSprite(string newSprite)
    {
        currentSprite = newSprite;
    }
}

public class tk2dTextMesh : Behaviour
{
    public string text;
    public Color color = Color.white;
    public Vector3 scale = new Vector3(1, 1, 1);
}

public class tk2dSpriteAnimator : Behaviour
{
    [NonSerialized] string playingClip;
    [NonSerialized] bool playing;

    public string clipName
    {
        get { return playingClip; }
    }

    public bool isPlaying
    {
        get { return playing; }
    }

    /// <summary>
    /// Stores any name unchecked, unlike 2D Toolkit, which looks the clip up in its library.
    /// </summary>
    public void Play(string clip)
    {
        playingClip = clip;
        playing = true;
    }

    public void Stop()
    {
        playing = false;
    }
}
