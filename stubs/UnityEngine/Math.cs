// Stands in for Unity's engine: vectors, rotations, random numbers, time and ray casts, written from what the game's scripts call.
using System;
using System.Linq;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// This compares exactly, while Unity's == treats vectors within about 1e-5 of each other
        /// as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Num.Vector3(Vector3 v) => new Num.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static float Distance(Vector3 a, Vector3 b) => Num.Vector3.Distance(a, b);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            Num.Vector3 from = current, to = target;
            float length = from.Length(), targetLength = to.Length();
            from /= length; to /= targetLength;
            float angle = MathF.Acos(Math.Clamp(Num.Vector3.Dot(from, to), -1, 1));
            var axis = Num.Vector3.Cross(from, to);
            if (axis.LengthSquared() < 1e-12f) axis = Math.Abs(from.Y) < 0.99f ? Num.Vector3.UnitY : Num.Vector3.UnitX;
            var turned = Num.Vector3.Transform(from, Num.Quaternion.CreateFromAxisAngle(Num.Vector3.Normalize(axis), Math.Min(angle, maxRadiansDelta)));
            return turned * (length + Math.Clamp(targetLength - length, -maxMagnitudeDelta, maxMagnitudeDelta));
        }
    }

    public struct Quaternion
    {
        Num.Quaternion value;

        Quaternion(Num.Quaternion value) { this.value = value; }

        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Num.Vector3.Transform(point, rotation.value);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Num.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0, 1)));

        public static Quaternion LookRotation(Vector3 forward)
        {
            var z = Num.Vector3.Normalize(forward);
            var x = Num.Vector3.Cross(Num.Vector3.UnitY, z);
            x = x.LengthSquared() < 1e-12f ? Num.Vector3.UnitX : Num.Vector3.Normalize(x);
            var y = Num.Vector3.Cross(z, x);
            return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max here, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Engine.Step sets this to whatever the host passes, not to a measured frame time as in
        /// Unity.
        /// </summary>
        public static float deltaTime;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // Each collider is taken as a sphere; one that holds the ray's origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var direction = Num.Vector3.Normalize(ray.direction);
            foreach (var collider in Engine.live.OfType<Collider>().Where(c => c.enabled))
            {
                Num.Vector3 toCentre = collider.transform.position - ray.origin;
                float radius = collider.reach, along = Num.Vector3.Dot(toCentre, direction), apart = toCentre.LengthSquared() - along * along;
                if (toCentre.Length() <= radius || along < 0 || apart > radius * radius) continue;
                float distance = along - MathF.Sqrt(radius * radius - apart);
                if (distance <= maxDistance) { maxDistance = distance; hitInfo.transform = collider.transform; }
            }
            return hitInfo.transform != null;
        }
    }
}
