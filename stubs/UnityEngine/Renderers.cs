// Stand-in for the Unity engine: the renderers, effects and attributes the scripts name; they hold
// their values and draw nothing.
using System;

namespace UnityEngine;

public class CanvasGroup : Component
{
    public float alpha = 1;
}

public class SpriteRenderer : Component
{
    public int sortingOrder;
}

public class TrailRenderer : Component
{
    public Color startColor = Color.white;
    public Color endColor = Color.white;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class SerializeField : Attribute
{
}
