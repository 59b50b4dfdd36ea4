// The text signature of a dialogue id: save key, voice clip name and MonoMessage.GetIDS().
namespace BigOS.Localization
{
    public static class IDHelper
    {
        /// <summary>The id as eight uppercase hex digits; uint.Parse(s, NumberStyles.HexNumber) reverses it.</summary>
        public static string ToSignature(this uint id)
        {
            return id.ToString("X8");
        }
    }
}
