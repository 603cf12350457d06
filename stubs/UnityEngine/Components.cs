// Stand-in for the Unity engine, not the engine itself: the components that the game's scripts
// use. The art and sound are missing, so Animation and AudioSource only keep what plays, and
// Gizmos draw nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object { }
    public class AudioClip : Object { }
    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    public class AnimationState
    {
        public string name;
        public int layer;
        public bool enabled;
        public void AddMixingTransform(Transform mix) { }
    }

    /// <summary>
    /// Takes any clip name. Play and CrossFade stop the other clips of the clip's layer; Blend adds it.
    /// Enumerating gives every clip's state; a playing one is enabled.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] =>
            states.TryGetValue(name, out AnimationState state) ? state : states[name] = new AnimationState { name = name };

        public void Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState other in states.Values.Where(s => s.layer == state.layer))
            {
                other.enabled = false;
            }
            state.enabled = true;
        }

        public void CrossFade(string animation) => Play(animation);
        public void Blend(string animation) => this[animation].enabled = true;
        public void Stop(string name) => this[name].enabled = false;
        public bool IsPlaying(string name) => this[name].enabled;
        public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        // One physics step (0.02 s) of the force on a body of mass 1, falling off to none at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (!isKinematic && away.magnitude <= explosionRadius)
            {
                velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius) * 0.02f;
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>
    /// Each enabled collider is a sphere of its radius (a capsule's radius) at its position.
    /// </summary>
    public static class Physics
    {
        static IEnumerable<Collider> Enabled() => GameObject.scene.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
        static float Radius(Collider c) => (c as CapsuleCollider)?.radius ?? 0;

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Enabled().Where(c => Vector3.Distance(c.transform.position, position) <= radius + Radius(c)).ToArray();

        // The nearest collider on the mask's layers that the ray meets, skipping one that holds its origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (Collider c in Enabled().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 to = c.transform.position - origin;
                float along = Vector3.Dot(to, direction), miss = (to - direction * along).magnitude, r = Radius(c);
                float enter = along - System.MathF.Sqrt(System.MathF.Max(r * r - miss * miss, 0));
                if (to.magnitude > r && miss <= r && enter >= 0 && enter <= maxDistance)
                {
                    maxDistance = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class RawImage : Behaviour
    {
        public Color color;
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// No navmesh: while enabled it moves straight to its destination at its speed, facing its way.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;
        public float speed = 3.5f, radius = 0.5f, height = 2, stoppingDistance;
        public Vector3 velocity { get; private set; }
        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0;
        public void SetDestination(Vector3 target) => destination = target;

        internal void Move(float deltaTime)
        {
            velocity = Vector3.zero;
            if (remainingDistance <= stoppingDistance || speed <= 0 || deltaTime <= 0)
            {
                return;
            }
            Vector3 way = (destination.Value - transform.position).normalized;
            transform.LookAt(destination.Value);
            velocity = way * speed;
            transform.position = speed * deltaTime >= remainingDistance ? destination.Value : transform.position + velocity * deltaTime;
        }
    }
}
