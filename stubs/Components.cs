// Stand-in for the game engine's (Unity's) built-in components: the camera, colliders, 2D bodies
// and joints, and drawing and sound parts that only hold values (there is no renderer or mixer).
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic, looking along +z.
    public class Camera : Behaviour
    {
        public int pixelWidth = 640;
        public int pixelHeight = 1136;
        public float orthographicSize = 5f;
        public Color backgroundColor;

        public static Camera main {
            get {
                foreach (var gameObject in Engine.objects) {
                    var camera = gameObject.GetComponent<Camera>();
                    if (camera != null && gameObject.tag == "MainCamera" && gameObject.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        /// <summary>
        /// Uses only the camera's position and ignores its rotation, unlike Unity, whose conversion
        /// follows the camera's full transform.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * pixelWidth / pixelHeight;
            Vector3 at = transform.position;
            return new Vector3(at.x + (screen.x / pixelWidth * 2f - 1f) * halfWidth,
                at.y + (screen.y / pixelHeight * 2f - 1f) * halfHeight, at.z + screen.z);
        }

        public Ray ScreenPointToRay(Vector3 screen) => new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)), new Vector3(0f, 0f, 1f));
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1f, 1f);
    }

    // Moves and rotations apply to the transform at once; mass is 1, with no gravity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;
        public bool isKinematic;

        public Vector2 position {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 target) { position = target; }
        public void MoveRotation(float angle) { transform.localRotation = Quaternion.Euler(0f, 0f, angle); }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity = velocity + force * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public bool useLimits = true;
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    // Art is a blank placeholder: a sprite is only its name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set in this stub; in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing here, unlike Unity, where it starts emitting particles.
        /// </summary>
        public void Play() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        int[] triangles = new int[0];
        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        /// <summary>
        /// The submesh argument is ignored here; Unity sets the triangles of that submesh.
        /// </summary>
        public void SetTriangles(int[] inTriangles, int submesh) { triangles = (int[])inTriangles.Clone(); }
        public int[] GetIndices(int submesh) => (int[])triangles.Clone();
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }
}
