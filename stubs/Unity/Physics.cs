// Stand-in for the Unity engine (UnityEngine): bodies, colliders, renderers, camera and audio as plain
// components; no simulation runs, forces set a velocity and renderers only hold what they would show.
using System.Linq;

namespace UnityEngine {
    public class Rigidbody : Component {
        public bool isKinematic;
        public Vector3 velocity;

        public void MovePosition(Vector3 position) => transform.position = position;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > explosionRadius || distance == 0) return;
            velocity += away / distance * (explosionForce * (1 - distance / explosionRadius));
        }
    }

    public class Collider : Behaviour {
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public struct ContactPoint {
        public Vector3 point;
    }

    /// <summary>What the host hands to OnCollisionEnter: the other object and the contact point.</summary>
    public class Collision {
        private readonly ContactPoint _contact;
        public GameObject gameObject { get; }

        public Collision(GameObject other, Vector3 point) {
            gameObject = other;
            _contact = new ContactPoint { point = point };
        }

        public ContactPoint GetContact(int index) => _contact;
    }

    public static class Physics {
        /// <summary>Fills results with the enabled colliders of the scene whose centre lies within the radius.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results) {
            Collider[] found = Object.FindObjectsOfType<Collider>()
                .Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius)
                .Take(results.Length).ToArray();
            found.CopyTo(results, 0);
            return found.Length;
        }
    }

    public class Material : Object { }

    public class Mesh : Object { }

    public class Texture2D : Object { }

    public class Renderer : Behaviour {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    /// <summary>An orthographic camera: world units map to pixels around the screen's centre.</summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public Vector3 WorldToScreenPoint(Vector3 position) {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            Vector3 offset = position - transform.position;
            return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Playing a clip is reported on the host's log.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
            Host.Print("Play " + clip.name);
        }
    }
}
