// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Color, Mathf, Random): only the
// members the game's scripts call. Quaternion holds a turn about z, all a 2D game turns by.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float a_X, float a_Y) { x = a_X; y = a_Y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static float Dot(Vector2 a_A, Vector2 a_B) { return a_A.x * a_B.x + a_A.y * a_B.y; }
        public static float Angle(Vector2 a_From, Vector2 a_To) { return Vector3.Angle(a_From, a_To); }

        public static Vector2 operator +(Vector2 a_A, Vector2 a_B) { return new Vector2(a_A.x + a_B.x, a_A.y + a_B.y); }
        public static Vector2 operator -(Vector2 a_A, Vector2 a_B) { return new Vector2(a_A.x - a_B.x, a_A.y - a_B.y); }
        public static Vector2 operator -(Vector2 a_A) { return new Vector2(-a_A.x, -a_A.y); }
        public static Vector2 operator *(Vector2 a_A, float a_F) { return new Vector2(a_A.x * a_F, a_A.y * a_F); }
        public static Vector2 operator *(float a_F, Vector2 a_A) { return a_A * a_F; }

        public static implicit operator Vector3(Vector2 a_V) { return new Vector3(a_V.x, a_V.y, 0); }
        public static implicit operator Vector2(Vector3 a_V) { return new Vector2(a_V.x, a_V.y); }

        /// <summary>
        /// Trailing zeros are dropped, so this prints (1, 2), where Unity prints fixed decimals.
        /// </summary>
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float a_X, float a_Y, float a_Z) { x = a_X; y = a_Y; z = a_Z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static float Dot(Vector3 a_A, Vector3 a_B) { return a_A.x * a_B.x + a_A.y * a_B.y + a_A.z * a_B.z; }

        /// <summary>Unsigned, in degrees.</summary>
        public static float Angle(Vector3 a_From, Vector3 a_To)
        {
            double lengths = Math.Sqrt(Dot(a_From, a_From) * Dot(a_To, a_To));
            return lengths == 0 ? 0 : (float)(Math.Acos(Math.Clamp(Dot(a_From, a_To) / lengths, -1, 1)) * 180 / Math.PI);
        }

        public static Vector3 operator +(Vector3 a_A, Vector3 a_B) { return new Vector3(a_A.x + a_B.x, a_A.y + a_B.y, a_A.z + a_B.z); }
        public static Vector3 operator -(Vector3 a_A, Vector3 a_B) { return new Vector3(a_A.x - a_B.x, a_A.y - a_B.y, a_A.z - a_B.z); }
        public static Vector3 operator *(Vector3 a_A, float a_F) { return new Vector3(a_A.x * a_F, a_A.y * a_F, a_A.z * a_F); }
        public static Vector3 operator *(float a_F, Vector3 a_A) { return a_A * a_F; }

        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        float m_Degrees;

        /// <summary>
        /// The default value here is the identity, a zero turn; in Unity a default Quaternion is
        /// all zeros and not the identity.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }

        /// <summary>A turn about z; an axis pointing to -z turns the other way.</summary>
        public static Quaternion AngleAxis(float a_Angle, Vector3 a_Axis)
        {
            // Any axis without a negative z, even one in the xy plane, gives a turn about +z here;
            // Unity turns about the given axis.
            return new Quaternion { m_Degrees = a_Axis.z < 0 ? -a_Angle : a_Angle };
        }

        public static Vector3 operator *(Quaternion a_Rotation, Vector3 a_V)
        {
            double radians = a_Rotation.m_Degrees * Math.PI / 180, cos = Math.Cos(radians), sin = Math.Sin(radians);
            return new Vector3((float)(a_V.x * cos - a_V.y * sin), (float)(a_V.x * sin + a_V.y * cos), a_V.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float a_R, float a_G, float a_B, float a_A = 1) { r = a_R; g = a_G; b = a_B; a = a_A; }

        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }

        public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when a_Min exceeds a_Max; Unity's Mathf.Clamp does not throw.
        /// </summary>
        public static float Clamp(float a_Value, float a_Min, float a_Max) { return Math.Clamp(a_Value, a_Min, a_Max); }
        public static float Abs(float a_Value) { return Math.Abs(a_Value); }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int a_Min, int a_Max) { return s_Random.Next(a_Min, a_Max); }
        /// <summary>
        /// The maximum is never returned here; Unity's float Range can return it.
        /// </summary>
        public static float Range(float a_Min, float a_Max) { return a_Min + (float)s_Random.NextDouble() * (a_Max - a_Min); }
    }
}
