/*
 * Builds the outgoing chunk-subscription request. The constructor turns each chunk coordinate into
 * a protobuf chunk position and stores the message on the shared Msg envelope. ProtoMessage reads
 * that message back for sending and for ToString. The action is tagged SUBSCRIBE_CHUNKS_ACTION and
 * requires the OnMap game state.
 */
using System.Collections.Generic;
using System.Linq;
using Planet.Enums;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    public class SubscribeChunksAction : ProtoAction
    {
        public SubscribeChunksAction(IList<Vector2i> chunks)
        {
            // The input order is kept, with one entry per chunk; an empty list produces a
            // subscription with no positions.
            List<pChunkPosition> chunksProto = new List<pChunkPosition>();
            for (int i = 0; i < chunks.Count; i++)
            {
                Vector2i chunk = chunks[i];
                pChunkPosition pos = new pChunkPosition {x = chunk.X, z = chunk.Z};
                chunksProto.Add(pos);
            }
            pSubscribeChunksAction pAction= new pSubscribeChunksAction();
            pAction.chunk_positions.AddRange(chunksProto);
            Msg.subscribe_chunks_action = pAction;
        }

		public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.SUBSCRIBE_CHUNKS_ACTION; }
        }

        protected override IExtensible ProtoMessage
        {
            get { return Msg.subscribe_chunks_action; }
        }

        public override GameState RequiredGameState
        {
            get {
				return GameState.OnMap;
			}
        }

        public override string ToString ()
        {
            List<pChunkPosition> chunkPositions = ((pSubscribeChunksAction)ProtoMessage).chunk_positions;
            // For chunks (1,2) and (3,-4) this gives "Subscribe chunks: 1,2 ; 3,-4". The cast
            // holds because the constructor stored a pSubscribeChunksAction.
            string chunkPositionsStr = string.Join(" ; ", chunkPositions.Select(x=> string.Format("{0},{1}", x.x, x.z)).ToArray());
            return "Subscribe chunks: "+chunkPositionsStr;
        }
    }
}
