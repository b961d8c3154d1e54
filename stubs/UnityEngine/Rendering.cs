// Stand-in for the Unity engine (UnityEngine): Camera, Renderer, MeshRenderer, MeshFilter. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A camera looking along its transform's forward axis. Nothing is drawn; the conversions between world,
    /// screen (pixels of <see cref="Screen"/>, z = distance along forward) and rays use the real projection.
    /// </summary>
    public class Camera : Behaviour
    {
        private float _aspect = -1f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        /// <summary>The colour the camera clears the screen to.</summary>
        public Color backgroundColor { get; set; }

        /// <summary>Width over height; the screen's unless set.</summary>
        public float aspect
        {
            get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        /// <summary>The enabled camera on the object named "Main Camera" (the one the engine tags), else the first enabled one.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
                return Array.Find(cameras, c => c.name == "Main Camera") ?? (cameras.Length > 0 ? cameras[0] : null);
            }
        }

        /// <summary>Whether a point lies in the camera's view, between its clip planes.</summary>
        internal bool Sees(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            return p.z >= nearClipPlane && p.z <= farClipPlane && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent(local.z);
            return new Vector3((local.x / half.x + 1f) * 0.5f * Screen.width, (local.y / half.y + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ToLocal(position, position.z);
        }

        /// <summary>The ray from the near plane through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ToLocal(position, nearClipPlane);
            Vector3 dir = orthographic ? Vector3.forward : near;
            return new Ray(transform.position + transform.rotation * near, transform.rotation * dir);
        }

        private Vector3 ToLocal(Vector3 screen, float depth)
        {
            Vector2 half = HalfExtent(depth);
            return new Vector3((2f * screen.x / Screen.width - 1f) * half.x, (2f * screen.y / Screen.height - 1f) * half.y, depth);
        }

        /// <summary>Half the width and height of the visible area at a depth.</summary>
        private Vector2 HalfExtent(float depth)
        {
            float h = orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            return new Vector2(h * aspect, h);
        }
    }

    /// <summary>Base of renderers: it keeps its materials; <see cref="material"/> gives this renderer its own copies.</summary>
    public class Renderer : Component
    {
        private bool _enabled = true;
        private Material[] _materials = new Material[0];
        [NonSerialized] private bool _ownMaterials;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set
            {
                _materials = new[] { value };
                _ownMaterials = false;
            }
        }

        public Material material
        {
            get { return materials[0]; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                if (_materials.Length == 0)
                    _materials = new[] { new Material { name = "Default-Material" } };
                if (!_ownMaterials)
                {
                    for (int i = 0; i < _materials.Length; i++)
                        _materials[i] = _materials[i] == null ? null : new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
                    _ownMaterials = true;
                }
                return (Material[])_materials.Clone();
            }
            set
            {
                _materials = value == null ? new Material[0] : (Material[])value.Clone();
                _ownMaterials = false;
            }
        }
    }

    /// <summary>Draws the mesh of the object's <see cref="MeshFilter"/> (here: keeps its materials).</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Holds the object's mesh.</summary>
    public class MeshFilter : Component
    {
        private Mesh _mesh;
        [NonSerialized] private bool _ownMesh;

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set
            {
                _mesh = value;
                _ownMesh = false;
            }
        }

        /// <summary>This filter's own mesh: a copy of the shared one (or a new one) on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!_ownMesh)
                {
                    _mesh = _mesh == null ? new Mesh() : Instantiate(_mesh);
                    _ownMesh = true;
                }
                return _mesh;
            }
            set { sharedMesh = value; }
        }
    }
}
