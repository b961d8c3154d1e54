/*
 * A chunk placeholder that reports itself as a stub, starts at the zero position and can be moved
 * with SetPosition.
 */
using Planet.Tools.Map;

namespace Planet.Model.Map
{
    public class StubChunk : Chunk
    {
        public StubChunk() : base(Vector2i.Zero)
        {
        }

        public override bool IsStub
        {
            get { return true; }
        }

        public void SetPosition(Vector2i position)
        {
            Position = position;
        }
    }
}
