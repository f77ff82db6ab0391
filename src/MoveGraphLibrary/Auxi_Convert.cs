using System;
using System.Drawing;
using System.IO;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Conversions: angles; strings of the registry back into values (as IntoRegistry writes them); values in binary files.
    /// </summary>
    public static class Auxi_Convert
    {
        /// <summary>Degrees into radians.</summary>
        public static double DegreeToRadian(double angle)
        {
            return angle * Math.PI / 180;
        }
        /// <summary>Radians into degrees.</summary>
        public static double RadianToDegree(double angle)
        {
            return angle * 180 / Math.PI;
        }

        /// <summary>Size from strs[i] (width) and strs[i+1] (height).</summary>
        public static Size ToSize(this string[] strs, int i)
        {
            return new Size(Convert.ToInt32(strs[i]), Convert.ToInt32(strs[i + 1]));
        }
        /// <summary>Font from strs[i] (name), strs[i+1] (size in points), strs[i+2] (style).</summary>
        public static Font ToFont(this string[] strs, int i)
        {
            return new Font(strs[i], Convert.ToSingle(strs[i + 1]), (FontStyle)Convert.ToInt32(strs[i + 2]));
        }
        /// <summary>PointF from strs[i] and strs[i+1].</summary>
        public static PointF ToPointF(this string[] strs, int i)
        {
            return new PointF(Convert.ToSingle(strs[i]), Convert.ToSingle(strs[i + 1]));
        }
        /// <summary>Point from strs[i] and strs[i+1].</summary>
        public static Point ToPoint(this string[] strs, int i)
        {
            return new Point(Convert.ToInt32(strs[i]), Convert.ToInt32(strs[i + 1]));
        }
        /// <summary>Rectangle from strs[i] to strs[i+3]: left, top, width, height.</summary>
        public static Rectangle ToRectangle(this string[] strs, int i)
        {
            return new Rectangle(strs.ToPoint(i), strs.ToSize(i + 2));
        }
        /// <summary>Color from strs[i] to strs[i+3]: A, R, G, B.</summary>
        public static Color ToColor(this string[] strs, int i)
        {
            return Color.FromArgb(Convert.ToInt32(strs[i]), Convert.ToInt32(strs[i + 1]), Convert.ToInt32(strs[i + 2]), Convert.ToInt32(strs[i + 3]));
        }

        /// <summary>Writes a point.</summary>
        public static void Write_Point(this BinaryWriter bw, Point pt)
        {
            bw.Write(pt.X);
            bw.Write(pt.Y);
        }
        /// <summary>Writes a font: name, size in points, style.</summary>
        public static void Write_Font(this BinaryWriter bw, Font fnt)
        {
            bw.Write(fnt.Name);
            bw.Write(fnt.SizeInPoints);
            bw.Write((int)fnt.Style);
        }
        /// <summary>Writes a color as its ARGB value.</summary>
        public static void Write_Color(this BinaryWriter bw, Color clr)
        {
            bw.Write(clr.ToArgb());
        }
        /// <summary>Reads a point.</summary>
        public static Point Read_Point(this BinaryReader br)
        {
            int x = br.ReadInt32();
            return new Point(x, br.ReadInt32());
        }
        /// <summary>Reads a font.</summary>
        public static Font Read_Font(this BinaryReader br)
        {
            string name = br.ReadString();
            float size = br.ReadSingle();
            return new Font(name, size, (FontStyle)br.ReadInt32());
        }
        /// <summary>Reads a color.</summary>
        public static Color Read_Color(this BinaryReader br)
        {
            return Color.FromArgb(br.ReadInt32());
        }
    }
}
