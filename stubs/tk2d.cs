// Stand-in for the 2D Toolkit sprite plug-in: a sprite knows its name and flip, an animator the
// clip it plays. Nothing is drawn.
using UnityEngine;

public class tk2dSprite : Component
{
    public string CurrentSprite { get; private set; }
    public bool FlipX;

    public void SetSprite(string a_Name) { CurrentSprite = a_Name; }
}

public class tk2dSpriteAnimator : Component
{
    string m_Clip;

    public void Play(string a_Clip) { m_Clip = a_Clip; }
    public bool IsPlaying(string a_Clip) { return m_Clip == a_Clip; }
}
