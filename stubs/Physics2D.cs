// Stand-in for the Unity engine, not the engine itself: bodies, colliders, sprites and animators,
// with only the members that the scripts in src/ call, plus the settings a scene gives them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    /// <summary>No gravity and no solid collisions: forces change velocity, drag slows it, and the
    /// engine moves the position by velocity each frame.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float scale = mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;
            velocity = new Vector2(velocity.x + force.x * scale / mass, velocity.y + force.y * scale / mass);
        }

        internal void Step(float deltaTime)
        {
            velocity = velocity * (1f / (1f + drag * deltaTime));
            transform.position += (Vector3)(velocity * deltaTime);
        }
    }

    /// <summary>Overlap is tested between axis-aligned shapes.</summary>
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal abstract Vector2 HalfSize { get; }

        internal bool Active => enabled && gameObject.InScene && gameObject.activeInHierarchy;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position + offset, b = other.transform.position + other.offset;
            return Math.Abs(a.x - b.x) < HalfSize.x + other.HalfSize.x && Math.Abs(a.y - b.y) < HalfSize.y + other.HalfSize.y;
        }

        public bool IsTouching(Collider2D other) => Active && other.Active && Overlaps(other);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize => new Vector2(radius, radius);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    /// <summary>Keeps the parameters set on it; nothing is animated.</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetFloat(string name, float value) => parameters[name] = value;

        /// <summary>Host side: what was set, false or 0 where nothing was.</summary>
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) is true;

        public float GetFloat(string name) => parameters.GetValueOrDefault(name) is float value ? value : 0f;
    }
}
