// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): components with plain state. No
// physics moves a body, no sound plays and nothing is drawn; whoever plays the physics sends the
// messages (OnTriggerEnter, OnCollisionEnter and the rest) with SendMessage. See README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public float drag;
        public Vector3 centerOfMass;

        /// <summary>
        /// The sum of the forces added so far; nothing simulates the body.
        /// </summary>
        public Vector3 addedForce;

        public void AddForce(Vector3 force) => addedForce += force;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle, motorTorque, brakeTorque, rpm;

        /// <summary>
        /// Nothing simulates the ground, so a wheel never touches it.
        /// </summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            return false;
        }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
    }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Vector4 GetVector(string propertyName) => vectors.TryGetValue(propertyName, out Vector4 v) ? v : new Vector4(0, 0, 0, 0);

        public void SetVector(string propertyName, Vector4 value) => vectors[propertyName] = value;

        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float f) ? f : 0f;

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;

        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0);

        public void SetTextureOffset(string propertyName, Vector2 value) => offsets[propertyName] = value;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public Image image => GetComponent<Image>();
    }
}
