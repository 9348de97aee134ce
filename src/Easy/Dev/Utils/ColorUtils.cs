/*
 * Static helpers for building, comparing, converting and mixing Unity Color values.
 */
namespace Easy.Dev.Utils
{
	using UnityEngine;
	using System;
	using System.Globalization;
	
	public class ColorUtils
	{
		public ColorUtils()
		{
		}

		/// <summary>
		/// Writes into c through ref instead of returning a new Color; t goes straight to
		/// Mathf.Lerp, which clamps it to 0..1.
		/// </summary>
		public static void LerpColor(Color c1,Color c2,ref Color c,float t)
		{
			c.r = Mathf.Lerp(c1.r,c2.r,t);
			c.g = Mathf.Lerp(c1.g,c2.g,t);
			c.b = Mathf.Lerp(c1.b,c2.b,t);
			c.a = Mathf.Lerp(c1.a,c2.a,t);
		}

		/// <summary>
		/// Expects at least eight hex digits as RRGGBBAA with no leading '#'; for example
		/// "FF000080" gives red at alpha 128/255.
		/// </summary>
		public static Color ParseHtml(string str)
		{
			int r = Int32.Parse(str.Substring(0,2) , NumberStyles.HexNumber);
			int g = Int32.Parse(str.Substring(2,2) , NumberStyles.HexNumber);
			int b = Int32.Parse(str.Substring(4,2) , NumberStyles.HexNumber);
			int a = Int32.Parse(str.Substring(6,2) , NumberStyles.HexNumber);
			return new Color((float)r / 255,(float)g / 255,(float)b / 255,(float)a / 255);
		}

        public static bool Same(Color c1,Color c2)
        {
            // Compares after rounding each channel to 8 bits as hex text, so tiny float
            // differences count as equal.
            string s1 = ColorUtility.ToHtmlStringRGBA(c1);
            string s2 = ColorUtility.ToHtmlStringRGBA(c2);
            return s1 == s2;
        }

        public static bool Same1(Color c1, Color c2)
        {
            return SameColorValue(c1.r,c2.r) && SameColorValue(c1.g,c2.g) && SameColorValue(c1.b,c2.b) && SameColorValue(c1.a,c2.a);
        }

        public static int GetIntColor(float v)
        {
            // Scales v to 0..255 through thousandths and truncates twice: 0.5 gives 500, then
            // 127.5, then 127.
            return (int)((int)(v * 1000f) * 0.255f);
        }

        public static bool SameColorValue(float v1,float v2)
        {
            return GetIntColor(v1) == GetIntColor(v2);
        }

		/// <summary>
		/// Reads a packed 0xRRGGBBAA value, taking one byte per channel from the top.
		/// </summary>
		public static Color Convert(uint color)
		{
			float r = (byte)(color >> 24) / 255.0f;
			float g = (byte)(color >> 16) / 255.0f;
			float b = (byte)(color >> 8) / 255.0f;
			float a = (byte)(color) / 255.0f;
			return new Color(r,g,b,a);
		}

        public static Color Gray(Color color)
        {
            float gray = (color.r + color.g + color.b) / 3f;
            return new Color(gray, gray, gray, color.a);
        }

        /// <summary>
        /// Reads 0xRRGGBB from the low three bytes; higher bits are ignored and alpha is always 1.
        /// </summary>
        public static Color ConvertInt(int color)
        {
            float r = (byte)(color >> 16) / 255.0f;
            float g = (byte)(color >> 8) / 255.0f;
            float b = (byte)(color) / 255.0f;
            return new Color(r,g,b,1);
        }

        /// <summary>
        /// Keeps hue and value and swaps in targetS; the input alpha is dropped because HSVToRGB
        /// returns alpha 1.
        /// </summary>
        public static Color UpdateS(float targetS, Color color)
        {
            float h, s, v;
            Color.RGBToHSV(color, out h, out s, out v);
            return Color.HSVToRGB(h, targetS, v);
        }


        /// <summary>
        /// A weighted sum with no clamping or normalising; weights that sum to 1 keep the result in
        /// range.
        /// </summary>
        public static Color Blend(Color c1,Color c2,float b1,float b2)
        {
            return c1 * b1 + c2 * b2;
        }
	}
}
