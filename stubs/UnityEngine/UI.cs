// Stand-in for the Unity engine's UI: values only, nothing is drawn.
using System;

namespace UnityEngine.UI;

public class Slider : Component
{
    public float minValue;
    public float maxValue = 1;

    // Kept within minValue..maxValue.
    public float value { get; set => field = Math.Clamp(value, minValue, maxValue); }
}

public class Text : Component
{
    public string text;
}
