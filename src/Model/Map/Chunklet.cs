using System;
using Planet.Enums;
using Planet.Tools.Map;
using Planet.View.Map;

namespace Planet.Model.Map
{
    /// <summary>
    /// A 16×16×16 part of a chunk at (chunk x, layer, chunk z), meshed on its own. It counts its
    /// solid and empty blocks, remembers which kind of rebuild it waits for, and holds the game
    /// object that shows its mesh.
    /// </summary>
    public class Chunklet : IChunklet
    {
        private const int BlocksCount = 16 * 16 * 16;

        public event Action<DirtyStatus, IChunklet> ChunkletBuild;
        /// <summary>
        /// Raised when a clean chunklet becomes dirty, while Dirty still reads Clear.
        /// </summary>
        public event Action<IChunklet> ChangeDirtyState;

        public Chunklet(Vector3i position)
        {
            Position = position;
        }

        public IChunkletGameObject ChunkletGo { get; private set; }
        public Vector3i Position { get; private set; }
        public int SolidBlocksCount { get; set; }
        public int EmptyBlocksCount { get; set; }
        public bool NearPlayer { get; set; }
        public bool IsBuilding { get; set; }
        public bool IsDisposed { get; private set; }
        public DirtyStatus Dirty { get; private set; }
        public bool HasBlockOnHeightMap { get; set; }

        public bool IsEmpty
        {
            get { return EmptyBlocksCount == BlocksCount; }
        }

        public bool IsMeshEmpty
        {
            get
            {
                var go = ChunkletGo;
                return go == null || go.IsEmpty;
            }
        }

        public virtual bool IsSolid
        {
            get { return SolidBlocksCount == BlocksCount; }
        }

        public virtual bool IsStub
        {
            get { return false; }
        }

        public void SetDirty()
        {
            MarkDirty(DirtyStatus.Dirty);
        }

        public void SetPriorityDirty()
        {
            MarkDirty(DirtyStatus.PriorityDirty);
        }

        public void SetLightDirty()
        {
            MarkDirty(DirtyStatus.LightDirty);
        }

        /// <summary>
        /// Keeps the strongest request: PriorityDirty over Dirty over LightDirty (the lower
        /// non-zero value wins).
        /// </summary>
        private void MarkDirty(DirtyStatus status)
        {
            var current = Dirty;
            if (IsStub || IsDisposed || (current != DirtyStatus.Clear && current <= status))
                return;
            if (current == DirtyStatus.Clear && ChangeDirtyState != null)
                ChangeDirtyState(this);
            Dirty = status;
        }

        /// <summary>
        /// Starts the rebuild the chunklet waits for, unless one is running already.
        /// </summary>
        public void CheckChunkletToBuild()
        {
            var status = Dirty;
            if (status == DirtyStatus.Clear || IsBuilding || IsDisposed || IsStub)
                return;
            IsBuilding = true;
            Dirty = DirtyStatus.Clear;
            if (ChunkletBuild != null)
                ChunkletBuild(status, this);
        }

        /// <summary>
        /// Destroys the game object; runs on the main thread.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
            var go = ChunkletGo;
            ChunkletGo = null;
            if (go != null)
                go.Destroy();
        }

        public void Enable()
        {
            NearPlayer = true;
        }

        public void Disable()
        {
            if (ChunkletGo != null)
                ChunkletGo.Disable();
        }

        public void Hide()
        {
            if (ChunkletGo != null)
                ChunkletGo.EnableRenderer(false);
        }

        public void SetChunkletGameObject(IChunkletGameObject chunkletGameObject)
        {
            ChunkletGo = chunkletGameObject;
        }

        /// <summary>
        /// The chunklet that holds a world position; floors for negative coordinates.
        /// </summary>
        public static Vector3i ToChunkletPosition(Vector3i worldPos)
        {
            return new Vector3i(worldPos.X >> 4, worldPos.Y >> 4, worldPos.Z >> 4);
        }

        public static Vector3i ToChunkletPosition(int x, int y, int z)
        {
            return new Vector3i(x >> 4, y >> 4, z >> 4);
        }

        /// <summary>
        /// Position inside the chunklet, 0..15 on each axis.
        /// </summary>
        public static Vector3i ToLocalPosition(Vector3i worldPos)
        {
            return new Vector3i(worldPos.X & 15, worldPos.Y & 15, worldPos.Z & 15);
        }

        public static Vector3i ToWorldPosition(Vector3i chunkletPos, Vector3i localPos)
        {
            return new Vector3i((chunkletPos.X << 4) + localPos.X, (chunkletPos.Y << 4) + localPos.Y,
                (chunkletPos.Z << 4) + localPos.Z);
        }
    }
}
