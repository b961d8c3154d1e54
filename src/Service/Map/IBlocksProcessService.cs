/*
 * Puts or removes a block at a Vector3i, or applies a BlockInfo from a modified-block event.
 * PutBlock takes byte id and metadata, and sendEvent defaults to true on both mutators.
 */
namespace Planet.Service.Map
{
    using Model.Map.Block;
    using Tools.Map;

    public interface IBlocksProcessService
    {
        void PutBlock(byte blockId, byte metaData, Vector3i pos, bool sendEvent = true);
        void RemoveBlock(Vector3i pos, bool sendEvent = true);
        void ProcessModifiedBlockEvent(BlockInfo blockInfo);
    }
}
