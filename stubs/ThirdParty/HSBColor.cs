// Stand-in for the HSBColor helper script (a colour as hue, saturation and brightness, each 0..1,
// plus alpha): real HSB/RGB conversion.
using UnityEngine;

public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public static HSBColor FromColor(Color color)
    {
        float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
        float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
        float delta = max - min;
        float hue = 0;
        if (delta > 0) {
            // The hue's sixth of the colour wheel comes from the largest channel: red 0, green 2, blue 4.
            if (max == color.r) {
                hue = (color.g - color.b) / delta;
            } else if (max == color.g) {
                hue = 2 + (color.b - color.r) / delta;
            } else {
                hue = 4 + (color.r - color.g) / delta;
            }
            hue = Mathf.Repeat(hue / 6, 1);
        }
        return new HSBColor { h = hue, s = max > 0 ? delta / max : 0, b = max, a = color.a };
    }

    public Color ToColor()
    {
        float hue = Mathf.Repeat(h, 1) * 6;
        int sector = Mathf.FloorToInt(hue) % 6;
        float f = hue - Mathf.Floor(hue);
        float p = b * (1 - s);
        float q = b * (1 - s * f);
        float t = b * (1 - s * (1 - f));
        switch (sector) {
            case 0: return new Color(b, t, p, a);
            case 1: return new Color(q, b, p, a);
            case 2: return new Color(p, b, t, a);
            case 3: return new Color(p, q, b, a);
            case 4: return new Color(t, p, b, a);
            default: return new Color(b, p, q, a);
        }
    }
}
