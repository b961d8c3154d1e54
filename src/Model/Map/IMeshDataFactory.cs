/*
 * Creates mesh data buffers; Resize takes a maximum chunk count.
 */
namespace Planet.Model.Map
{
	public interface IMeshDataFactory
	{
		IMeshData Create();
        void Resize(uint maxChunkCount);
    }
}
