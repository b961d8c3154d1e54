// Stand-in for the Unity engine (UnityEngine): the asset types (Material, Mesh, Texture, Texture2D, Font, TextAsset). See README.md.
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>A material: it keeps the colour and texture settings it is given.</summary>
    public class Material : Object
    {
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        internal Material()
        {
        }

        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get; set; }

        public Vector2 mainTextureOffset { get; set; }

        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
    }

    /// <summary>
    /// A mesh: it keeps the vertices, uv, colours and the triangles of each submesh. As in the engine the
    /// array properties hand out and take in copies.
    /// </summary>
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private Color32[] _colors32 = new Color32[0];
        private int[][] _triangles = { new int[0] };

        /// <summary>A new, empty mesh (Ninject builds it through this constructor).</summary>
        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = Copy(value); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = Copy(value); }
        }

        public Color32[] colors32
        {
            get { return (Color32[])_colors32.Clone(); }
            set { _colors32 = Copy(value); }
        }

        public int vertexCount
        {
            get { return _vertices.Length; }
        }

        /// <summary>The number of submeshes; changing it keeps the triangles of the submeshes that remain.</summary>
        public int subMeshCount
        {
            get { return _triangles.Length; }
            set
            {
                int old = _triangles.Length;
                Array.Resize(ref _triangles, Math.Max(value, 0));
                for (int i = old; i < _triangles.Length; i++)
                    _triangles[i] = new int[0];
            }
        }

        /// <summary>The triangles of all submeshes, one after the other.</summary>
        public int[] triangles
        {
            get
            {
                var all = new System.Collections.Generic.List<int>();
                foreach (int[] t in _triangles)
                    all.AddRange(t);
                return all.ToArray();
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])_triangles[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= _triangles.Length)
                subMeshCount = submesh + 1;
            _triangles[submesh] = Copy(triangles);
        }

        /// <summary>Empties the mesh; the submesh count stays when the vertex layout is kept.</summary>
        public void Clear(bool keepVertexLayout = true)
        {
            _vertices = new Vector3[0];
            _uv = new Vector2[0];
            _colors32 = new Color32[0];
            _triangles = new int[keepVertexLayout ? _triangles.Length : 1][];
            for (int i = 0; i < _triangles.Length; i++)
                _triangles[i] = new int[0];
        }

        internal override Object CloneAsset()
        {
            var copy = (Mesh)base.CloneAsset();
            copy._triangles = (int[][])_triangles.Clone();
            return copy;
        }

        private static T[] Copy<T>(T[] source)
        {
            return source == null ? new T[0] : (T[])source.Clone();
        }
    }

    /// <summary>Base of textures.</summary>
    public class Texture : Object
    {
        internal int _width;
        internal int _height;

        public virtual int width
        {
            get { return _width; }
        }

        public virtual int height
        {
            get { return _height; }
        }
    }

    /// <summary>A texture whose pixels are kept in memory (all clear until set).</summary>
    public class Texture2D : Texture
    {
        /// <summary>Width and height of the placeholder texture that Resources gives for an absent one.</summary>
        internal const int BlankSize = 64;

        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            _width = width;
            _height = height;
            _pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            return _pixels[Math.Clamp(y, 0, _height - 1) * _width + Math.Clamp(x, 0, _width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height)
                _pixels[y * _width + x] = color;
        }

        /// <summary>Copies a rectangle of the screen to (destX, destY); nothing is drawn here, so it reads opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        /// <summary>Uploads the pixels to the graphics card; there is none here.</summary>
        public void Apply()
        {
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy._pixels = (Color[])_pixels.Clone();
            return copy;
        }
    }

    /// <summary>A font (no glyphs here).</summary>
    public class Font : Object
    {
    }

    /// <summary>A text file among the resources.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return (byte[])_bytes.Clone(); }
        }
    }
}
