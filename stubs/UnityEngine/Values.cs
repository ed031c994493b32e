// Stand-in for the engine's value types (UnityEngine): only the members the scripts in src/ call.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Unity's Color.yellow is (1, 0.92, 0.016, 1); this stub gives (1, 1, 0, 1).
        /// </summary>
        public static Color yellow => new Color(1f, 1f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color red => new Color(1f, 0f, 0f);

        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 p, Vector3 q) => new Vector3(p.x + q.x, p.y + q.y, p.z + q.z);
        public static Vector3 operator -(Vector3 p, Vector3 q) => new Vector3(p.x - q.x, p.y - q.y, p.z - q.z);
        public static Vector3 operator *(Vector3 p, float f) => new Vector3(p.x * f, p.y * f, p.z * f);
        public static Vector3 operator /(Vector3 p, float f) => new Vector3(p.x / f, p.y / f, p.z / f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }
}
