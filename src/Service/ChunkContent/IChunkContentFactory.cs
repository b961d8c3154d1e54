/*
 * Creates IChunkContent instances, and Resize changes capacity using an unsigned new value.
 */
namespace Planet.Service.ChunkContent
{
    using Model.Map;

    public interface IChunkContentFactory
    {
        IChunkContent Create();

        void Resize(uint newCapacity);
    }
}
