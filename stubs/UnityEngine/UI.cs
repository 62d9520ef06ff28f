// Stand-in for the Unity engine's UI: values only, nothing is drawn.
using System;

namespace UnityEngine.UI;

public class Slider : Component
{
    public float minValue;
    public float maxValue = 1;
    private float current;

    // Kept within minValue..maxValue.
    public float value
    {
        get { return current; }
        set { current = Math.Clamp(value, minValue, maxValue); }
    }
}

public class Text : Component
{
    public string text;
}
