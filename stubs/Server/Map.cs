// Stand-in for the game server: the map and its time, joining and leaving, chunk subscriptions, moves, blocks, hand gestures, chat and teleports. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using protocol;

namespace Planet.Server
{
    public partial class GameServer
    {
        /// <summary>How far (in blocks) from a player's position a block can be put or used.</summary>
        private const double Reach = 12;
        private static readonly int[] Replaceable = { 0, 8, 9, 10, 11, 31, 32 };

        /// <summary>Chunks a player may join or teleport to: the client's own teleport area.</summary>
        private static bool InWorld(int chunkX, int chunkZ)
        {
            return chunkX >= -298 && chunkX <= 417 && chunkZ >= -138 && chunkZ <= 498;
        }

        /// <summary>World time: 24000 ticks a day, 20 a second, starting in the morning.</summary>
        private long Tick()
        {
            return _timeOrigin + (long)((DateTime.UtcNow - _started).TotalSeconds * 20);
        }

        /// <summary>Sets the world time (in ticks) and tells the players on the map (UPDATE_TIMEOUT_TIME).</summary>
        public void SetTime(long tick)
        {
            lock (_lock)
            {
                _timeOrigin += tick - Tick();
                foreach (var user in _users.Values.Where(u => u.OnMap && u.Connection != null))
                    user.Connection.Send(pMessage.Type.UPDATE_TIMEOUT_TIME, new pUpdateTickEvent { tick = tick });
            }
        }

        /// <summary>Standing on top of the middle column of a chunk.</summary>
        private pMapPosition Surface(int chunkX, int chunkZ)
        {
            return new pMapPosition
            {
                chunk_position = new pChunkPosition { x = chunkX, z = chunkZ },
                x = 8.5f, y = _world.StandingHeight(chunkX, chunkZ, 8, 8), z = 8.5f
            };
        }

        /// <summary>Joins at the last position (first time: the spawn chunk 0,0) or on top of the chunk asked for.</summary>
        private void JoinMap(Connection c, User user, pJoinMapAction action)
        {
            bool restore = action.should_restore_last_position || action.chunk_position == null;
            var chunk = restore ? user.Position?.chunk_position ?? new pChunkPosition() : action.chunk_position;
            if (!InWorld(chunk.x, chunk.z))
            {
                c.Send(pMessage.Type.JOIN_MAP_FAILED, new pJoinMapFailedEvent { error_code = ActionError.InvalidPlayerPosition });
                return;
            }
            if (user.OnMap)
                LeaveMap(user);
            if (!restore || user.Position == null)
                user.Position = Surface(chunk.x, chunk.z);
            user.OnMap = true;
            c.Send(pMessage.Type.JOIN_MAP_SUCCEEDED, new pJoinMapSucceededEvent { player_info = new pPlayerInfo { position = user.Position }, tick = Tick() });
            Announce(user, true);
        }

        /// <summary>Tells a player about everyone on the map, and (if toOthers) them about the player.</summary>
        private void Announce(User user, bool toOthers)
        {
            foreach (var other in Others(user))
            {
                if (toOthers)
                    other.Connection.Send(pMessage.Type.NEIGHBOUR_ADDED, Neighbour(user));
                user.Connection.Send(pMessage.Type.NEIGHBOUR_ADDED, Neighbour(other));
            }
        }

        private static pNeighbourAddedEvent Neighbour(User user)
        {
            return new pNeighbourAddedEvent
            {
                player_id = user.Id, player_nickname = user.Nickname, player_skin = user.Skin,
                player_hand_item = user.HandItem, player_position = user.Position
            };
        }

        private void LeaveMap(Connection c, User user)
        {
            LeaveMap(user);
            c.Send(pMessage.Type.MAP_LEFT);
        }

        private void LeaveMap(User user)
        {
            if (user.Connection != null)
                SendToOthers(user, pMessage.Type.NEIGHBOUR_REMOVED, () => new pNeighbourRemovedEvent { player_id = user.Id });
            user.OnMap = false;
            user.Chunks.Clear();
        }

        /// <summary>Sends each chunk asked for (again, if already held); refused when the player would hold too many.</summary>
        private void Subscribe(Connection c, User user, List<pChunkPosition> positions)
        {
            var keys = positions.Select(p => (p.x, p.z)).Distinct().ToList();
            if (user.Chunks.Union(keys).Count() > MaxSubscribedChunks)
            {
                var failed = new pSubscribeChunksFailedEvent { error_code = ActionError.TooManyRequests };
                failed.subscribed_chunks.AddRange(user.Chunks.Select(k => new pChunkPosition { x = k.Item1, z = k.Item2 }));
                c.Send(pMessage.Type.SUBSCRIBE_CHUNKS_FAILED, failed);
                return;
            }
            foreach (var (x, z) in keys)
            {
                user.Chunks.Add((x, z));
                c.Send(pMessage.Type.CHUNK_DATA, new pChunkDataEvent { chunk_position = new pChunkPosition { x = x, z = z }, packed_tdls = _world.Pack(x, z) });
            }
        }

        private void Unsubscribe(Connection c, User user, List<pChunkPosition> positions)
        {
            if (positions.Count(p => !user.Chunks.Remove((p.x, p.z))) > 0)
                c.Send(pMessage.Type.UNSUBSCRIBE_CHUNKS_FAILED, new pUnsubscribeChunksFailedEvent { error_code = ActionError.NonsubscribedChunk });
        }

        /// <summary>
        /// Keeps the player's position and shows it to the others; a position off the map, or further
        /// than a chunk's width from the last one (more than a move can cover), is rolled back.
        /// </summary>
        private void Move(Connection c, User user, pMapPosition position)
        {
            if (position?.chunk_position == null || !float.IsFinite(position.x + position.y + position.z) || position.y < 0 || position.y > 512
                || Distance(user.Position, position) > 16)
            {
                c.Send(pMessage.Type.PLAYER_MOVE_FAILED, new pPlayerMoveFailedEvent { error_code = ActionError.InvalidPlayerPosition, player_position = user.Position });
                return;
            }
            user.Position = position;
            SendToOthers(user, pMessage.Type.PLAYER_MOVE_EVENT, () => new pPlayerMoveEvent { player_id = user.Id, player_position = position });
        }

        /// <summary>Puts a player on the map somewhere else, as the server may, and tells its client (POSITION_CHANGED).</summary>
        public void MovePlayer(long userId, pMapPosition position)
        {
            lock (_lock)
            {
                if (_users.TryGetValue(userId, out var user) && user.OnMap && user.Connection != null)
                {
                    user.Position = position;
                    user.Connection.Send(pMessage.Type.POSITION_CHANGED, new pPositionChangedEvent { player_position = position });
                }
            }
        }

        private static double Distance(pMapPosition a, pMapPosition b)
        {
            double dx = (a.chunk_position.x - b.chunk_position.x) * 16 + a.x - b.x, dz = (a.chunk_position.z - b.chunk_position.z) * 16 + a.z - b.z;
            return Math.Sqrt(dx * dx + (a.y - b.y) * (a.y - b.y) + dz * dz);
        }

        /// <summary>A block is packed as id | metadata &lt;&lt; 16 on the wire, id | metadata &lt;&lt; 8 in the world.</summary>
        private static int Tdl(int block)
        {
            return (block & 255) | (block >> 8 & 0x1F) << 16;
        }

        private ActionError BlockError(User user, pChunkPosition chunk, int index)
        {
            if (chunk == null || !user.Chunks.Contains((chunk.x, chunk.z)))
                return ActionError.NonsubscribedChunk;
            if (index < 0 || index >= World.PlaneSize)
                return ActionError.InvalidBlockIndex;
            var p = user.Position;
            double dx = (chunk.x - p.chunk_position.x) * 16 + (index >> 12) + 0.5 - p.x;
            double dy = (index & 255) + 0.5 - p.y;
            double dz = (chunk.z - p.chunk_position.z) * 16 + (index >> 8 & 15) + 0.5 - p.z;
            return dx * dx + dy * dy + dz * dz > Reach * Reach ? ActionError.PutBlockDistanceExceeded : ActionError.undefined;
        }

        /// <summary>Changes a block in the world and shows it to the other players holding its chunk.</summary>
        private void SetBlock(User user, pChunkPosition chunk, int index, int block)
        {
            _world.Set(chunk.x, chunk.z, index, block);
            foreach (var other in Others(user).Where(o => o.Chunks.Contains((chunk.x, chunk.z))))
            {
                other.Connection.Send(pMessage.Type.PUT_BLOCK, new pPutBlockEvent { chunk_position = chunk, block_index = index, block_tdl = Tdl(block), player_id = user.Id });
            }
        }

        /// <summary>
        /// Puts a block into air, water or plants, or breaks one (type 0). The bedrock floor can't be
        /// changed. A refused block is also sent back as it really is, since the client already drew its own.
        /// </summary>
        private void PutBlock(Connection c, User user, pPutBlockAction action)
        {
            var chunk = action.chunk_position;
            int index = action.block_index, type = action.block_tdl & 0xFFFF;
            var error = BlockError(user, chunk, index);
            if (error == ActionError.PutBlockDistanceExceeded || error == ActionError.undefined)
            {
                int current = _world.Get(chunk.x, chunk.z, index);
                var refused = type > 255 ? ActionError.InvalidBlockType
                    : (index & 255) == 0 ? ActionError.ImmutableBlock
                    : type == 0 ? ((current & 255) == 0 ? ActionError.PutBlockFailed : ActionError.undefined)
                    : Replaceable.Contains(current & 255) ? ActionError.undefined : ActionError.BlockReplacement;
                if (error == ActionError.undefined && refused == ActionError.undefined)
                {
                    SetBlock(user, chunk, index, type | (action.block_tdl >> 16 & 0x1F) << 8);
                    return;
                }
                c.Send(pMessage.Type.PUT_BLOCK, new pPutBlockEvent { chunk_position = chunk, block_index = index, block_tdl = Tdl(current) });
                error = error == ActionError.undefined ? refused : error;
            }
            c.Send(pMessage.Type.PUT_BLOCK_FAILED, new pPutBlockFailedEvent { error_code = error });
        }

        private static bool IsDoor(int id)
        {
            return id == 64 || id == 71 || id >= 193 && id <= 195;
        }

        /// <summary>
        /// Opens or closes a door (both halves; the client names the lower one), trapdoor or fence
        /// gate: bit 0x04 of the metadata. Other blocks (chests, furnaces) change nothing here.
        /// </summary>
        private void UseBlock(Connection c, User user, pUseBlockAction action)
        {
            var chunk = action.chunk_position;
            int index = action.block_index;
            var error = BlockError(user, chunk, index);
            int block = error == ActionError.undefined ? _world.Get(chunk.x, chunk.z, index) : 0, id = block & 255;
            if (error == ActionError.undefined && id == 0)
                error = ActionError.InvalidBlockType;
            if (error != ActionError.undefined)
            {
                c.Send(pMessage.Type.USE_BLOCK_FAILED, new pUseBlockFailedEvent { error_code = error });
                return;
            }
            if (!IsDoor(id) && id != 96 && id != 167 && id != 107)
                return;
            block ^= 0x04 << 8;
            SetBlock(user, chunk, index, block);
            int upper = IsDoor(id) && (index & 255) < 255 ? _world.Get(chunk.x, chunk.z, index + 1) : 0;
            if ((upper & 255) == id)
                SetBlock(user, chunk, index + 1, upper & ~(0x04 << 8) | block & 0x04 << 8);
        }

        private void Hand(Connection c, User user, pHandAction action)
        {
            if (!Enum.IsDefined(typeof(HandGesture), action.gesture))
            {
                c.Send(pMessage.Type.HAND_ACTION_FAILED, new pHandActionFailedEvent { error_code = ActionError.InvalidRequest });
                return;
            }
            if (action.gesture == HandGesture.CHANGE_WEAPON)
                user.HandItem = action.item;
            SendToOthers(user, pMessage.Type.HAND_EVENT, () => new pHandEvent { player_id = user.Id, gesture = action.gesture, item = action.item });
        }

        /// <summary>A chat line goes to everyone on the map, the sender included.</summary>
        private void Chat(Connection c, User user, string message)
        {
            if (string.IsNullOrWhiteSpace(message) || message.Length > MaxChatMessage)
            {
                c.Send(pMessage.Type.CHAT_FAILED, new pChatFailedEvent { error_code = ActionError.InvalidChatMessage });
                return;
            }
            foreach (var to in Others(user).Append(user))
                to.Connection.Send(pMessage.Type.CHAT_EVENT, new pChatEvent { player_id = user.Id, message = message.Trim() });
        }

        /// <summary>To a chunk's top, to another player on the map, or (neither given) to the spawn; once per 2 seconds.</summary>
        private void Teleport(Connection c, User user, pTeleportAction action)
        {
            var target = action.target_chunk_position;
            var other = action.target_user_id == 0 ? null : Others(user).FirstOrDefault(u => u.Id == action.target_user_id);
            var error = DateTime.UtcNow - user.LastTeleport < TimeSpan.FromSeconds(2) ? ActionError.TooManyRequests
                : target != null ? (InWorld(target.x, target.z) ? ActionError.undefined : ActionError.InvalidTeleportationPosition)
                : action.target_user_id != 0 && other == null ? ActionError.InvalidRequest : ActionError.undefined;
            if (error != ActionError.undefined)
            {
                c.Send(pMessage.Type.TELEPORT_FAILED, new pTeleportFailedEvent { error_code = error });
                return;
            }
            user.LastTeleport = DateTime.UtcNow;
            user.Position = target != null ? Surface(target.x, target.z) : other != null ? other.Position : Surface(0, 0);
            c.Send(pMessage.Type.TELEPORT_SUCCEEDED, new pTeleportSucceededEvent { player_position = user.Position });
            SendToOthers(user, pMessage.Type.PLAYER_MOVE_EVENT, () => new pPlayerMoveEvent { player_id = user.Id, player_position = user.Position, is_instant = true });
        }
    }
}
