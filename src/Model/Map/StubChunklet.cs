/*
 * A chunklet placeholder at the zero position that reports itself as both solid and a stub.
 */
using Planet.Tools.Map;

namespace Planet.Model.Map
{
    public class StubChunklet : Chunklet
    {
        public StubChunklet() : base(Vector3i.Zero)
        {
        }


        public override bool IsSolid
        {
            get { return true; }
        }

        public override bool IsStub
        {
            get { return true; }
        }
    }
}
