// BigOS quality helper: a 0..1 slider value as a quality level 0..3.
using UnityEngine;

namespace BigOS.SaveSystem
{
    public static class LocalQualitySettings
    {
        public static int ConvertFloatQualityToIntQuality(float value)
        {
            return Mathf.Clamp(Mathf.RoundToInt(value * 3f), 0, 3);
        }
    }
}
