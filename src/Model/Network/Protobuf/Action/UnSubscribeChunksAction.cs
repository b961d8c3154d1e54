/*
 * Builds the request that drops chunk subscriptions, from either one chunk or a list of chunks.
 * Both constructors store a pUnsubscribeChunksAction on the Msg envelope. ProtoMessage returns
 * that message, and ToString casts it back to print the positions. Like the subscribe request, it
 * requires the OnMap state.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class UnSubscribeChunksAction : ProtoAction
    {
        /// <summary>
        /// In this single-chunk form the message carries exactly one position.
        /// </summary>
        public UnSubscribeChunksAction(Vector2i chunkPosition)
        {
            pChunkPosition pos = new pChunkPosition {x = chunkPosition.X, z = chunkPosition.Z};
            pUnsubscribeChunksAction pAction = new pUnsubscribeChunksAction();
            pAction.chunk_positions.Add(pos);
            Msg.unsubscribe_chunks_action = pAction;
        }

        public UnSubscribeChunksAction(List<Vector2i> chunks)
        {
            // The array is sized to the list up front and filled by index, so positions keep the
            // list's order; an empty list sends no positions.
            pChunkPosition[] chunksProto = new pChunkPosition[chunks.Count];
            for (int i = 0; i < chunks.Count; i++)
            {
                chunksProto[i] = new pChunkPosition {x = chunks.ElementAt(i).X, z = chunks.ElementAt(i).Z};
            }
            pUnsubscribeChunksAction pAction= new pUnsubscribeChunksAction();
            pAction.chunk_positions.AddRange(chunksProto);
            Msg.unsubscribe_chunks_action = pAction;
        }

		public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.UNSUBSCRIBE_CHUNKS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.unsubscribe_chunks_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            List<pChunkPosition> chunkPositions = ((pUnsubscribeChunksAction)ProtoMessage).chunk_positions;
            string chunkPositionsStr = string.Join(" ; ", chunkPositions.Select(x => string.Format("{0},{1}", x.x, x.z)).ToArray());
            // Output looks like "Unsubscribe chunks: 1,2 ; 3,-4", or is just the prefix when no
            // positions were given.
            return "Unsubscribe chunks: " + chunkPositionsStr;
        }
    }
}
