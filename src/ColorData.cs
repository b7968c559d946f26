using UnityEngine;

/// <summary>
/// Level colours; a colour serves five levels in a group.
/// </summary>
public class ColorData : SingletonMono<ColorData>
{
    public Color[] CenterColor = new Color[]
    {
        new Color(31, 142, 193, 255) / 255,
        new Color(76, 175, 80, 255) / 255,
        new Color(255, 152, 0, 255) / 255,
        new Color(233, 30, 99, 255) / 255
    };
}
