// BigOS text helpers: buffered log reports, the typewriter fill and percent labels.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace BigOS.SaveSystem
{
    public static class StringUtils
    {
        private static StringBuilder raport;

        public static void RaportHeader(string header)
        {
            raport = new StringBuilder(header);
        }

        public static void Raport(string line)
        {
            if (raport == null) raport = new StringBuilder();
            raport.Append('\n').Append(line);
        }

        public static void FinishRaport()
        {
            if (raport != null) Debug.Log(raport.ToString());
            raport = null;
        }

        // Ends the report without logging it.
        public static void FinishRaportAndMute()
        {
            raport = null;
        }

        // Shows fullText up to lettersPosition characters in the given color.
        public static void FillText(int lettersPosition, ref Text text, Color color, string fullText)
        {
            text.color = color;
            text.text = fullText.Substring(0, Mathf.Clamp(lettersPosition, 0, fullText.Length));
        }

        public static string FloatToPercent(float value)
        {
            return Mathf.RoundToInt(value * 100f) + "%";
        }
    }
}
