using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Planet.Controller.Entity;
using Planet.Model.Inventory;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Service.EnemyPool;
using Planet.Service.Map;
using Planet.Tools.Map;
using Planet.View.Entity;
using Planet.View.Game;
using ProtoBuf;
using protocol;
using UnityEngine;
using Xunit;

namespace Planet.Tests
{
    /// <summary>Blocks, other players, the inventory and the hand, by touches on the map.</summary>
    [Collection(GameCollection.Name)]
    public class BlockAndPlayerTests
    {
        private const string HotbarSlot = "UI Root/Game/Toolbox/Hotbar/InnerBackground/ItemsTable/";
        private const string InventoryButton = HotbarSlot + "ShowInventoryButton";
        private const string InventoryItem = "UI Root/Game/Toolbox/InventoryWindow/BackgroundInner/Palette/ScrollView/ItemsGrid/{0:0000}/BackgroundSprite";
        private static readonly Vector2 Aim = new Vector2(640, 200);

        private readonly GameHarness _game;

        public BlockAndPlayerTests(GameHarness game)
        {
            _game = game;
        }

        private IMap Map
        {
            get { return _game.Get<IMap>(); }
        }

        [Fact]
        public void HoldDigsTheAimedBlockAndTapPutsTheHeldOne()
        {
            Vector3i block = ToAimedBlock();
            using (var peer = new Peer())
            {
                Hold(Aim, 90);
                Assert.Equal(0, (int)Map.GetBlockData(block.X, block.Y, block.Z).Id);
                Assert.NotNull(peer.Await(pMessage.Type.PUT_BLOCK, m => m.put_block_event.block_index == Index(block)));

                int id = PickInventoryItem(3).Item.BlockId;
                Hold(Aim, 1);
                var put = peer.Await(pMessage.Type.PUT_BLOCK, m => (m.put_block_event.block_tdl & 255) == id);
                Assert.NotNull(put);
                int index = put.put_block_event.block_index;
                Assert.Equal(id, (int)Map.GetBlockData(index >> 12, index & 255, index >> 8 & 15).Id);
            }
        }

        /// <summary>A door (64, two cells, with its sounds) or a fence gate (107, one cell), put from the inventory by a tap.</summary>
        [Theory]
        [InlineData(64)]
        [InlineData(107)]
        public void AHeldDoorOrGateIsPutAndATapOpensAndClosesItForEveryone(int id)
        {
            Vector3i ground = ToAimedBlock();
            int lower = Index(ground) + 1, top = id == 64 ? 2 : 1;
            using (var peer = new Peer())
            {
                try
                {
                    PickInventoryItem(Array.FindIndex(_game.Get<IInventoryCreative>().MainInventory, s => s != null && s.Item.BlockId == id));
                    Hold(Aim, 1);
                    Assert.Equal(id, (int)Map.GetBlockData(ground.X, ground.Y + top, ground.Z).Id);
                    // Only a door's lower half goes out; each client completes the door.
                    Assert.NotNull(peer.Await(pMessage.Type.PUT_BLOCK, m => m.put_block_event.block_index == lower && (m.put_block_event.block_tdl & 255) == id));
                    var player = _game.Get<IPlayerController>();
                    var rays = _game.Get<IRayBoxCollisionService>();
                    foreach (int open in new[] { 4, 0 })
                    {
                        // Where it is seen now (it swings as it opens).
                        Hold(Enumerable.Range(0, 16 * 12).Select(i => new Vector2(300 + i % 16 * 40, 120 + i / 16 * 40))
                            .First(at => rays.Raycast(true, player.ScreenPointToRay(at)) is Vector3i b && Map.GetBlockData(b.X, b.Y, b.Z).Id == id), 1);
                        Assert.Equal(open, Map.GetBlockData(ground.X, ground.Y + 1, ground.Z).Data & 4);
                        // The sound is the state the door goes to.
                        if (id == 64)
                            Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip.name == (open == 4 ? "door_open" : "door_close"));
                        Assert.NotNull(peer.Await(pMessage.Type.PUT_BLOCK, m => m.put_block_event.block_index == lower && (m.put_block_event.block_tdl >> 16 & 4) == open));
                    }
                }
                finally
                {
                    peer.Send(pMessage.Type.put_block_action, new pPutBlockAction { chunk_position = new pChunkPosition(), block_index = lower });
                    _game.RunUntil(() => Map.GetBlockData(ground.X, ground.Y + top, ground.Z).Id == 0);
                }
            }
        }

        [Fact]
        public void InventoryItemGoesIntoTheHotbarAndHandAndAHotbarTapTakesItBack()
        {
            _game.ToWorld();
            var player = _game.Get<IPlayerController>();
            // The palette's first stacks fill the hotbar from the start; these two are further on.
            ItemStack first = PickInventoryItem(20), second = PickInventoryItem(21);
            Assert.Same(second, player.CurrentItem);
            Assert.Equal(new[] { second, first }, _game.Get<IInventoryCreative>().HotBar.Take(2));
            _game.Click(HotbarSlot + "0001/BackgroundSprite");
            Assert.Same(first, player.CurrentItem);
        }

        /// <summary>A server notice closes the open inventory with the HUD; once it is read, the inventory button opens it again.</summary>
        [Fact]
        public void InventoryClosedByANoticeOpensAgainFromItsButton()
        {
            const string Message = "UI Root/ModalWindowsPanel/MessageWindow/";
            string item = string.Format(InventoryItem, 0);
            _game.ToWorld();
            _game.Click(InventoryButton);
            Assert.True(_game.RunUntil(() => GameHarness.Shown(item)), "the inventory did not show");
            _game.Server.Notify("The server restarts at noon.");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(Message + "NegativeButton")), "the notice did not show");
            _game.Click(Message + "NegativeButton");
            Assert.True(_game.RunUntil(() => GameHarness.Shown(InventoryButton)), "the hotbar did not come back");
            _game.Click(InventoryButton);
            Assert.True(_game.RunUntil(() => GameHarness.Shown(item)), "the inventory did not open again");
            _game.Click(InventoryButton);
        }

        [Fact]
        public void OtherPlayerAppearsMovesIntoViewGesturesChangesBlocksAndLeaves()
        {
            Vector3i spot = ToAimedBlock();
            var enemies = _game.Get<IEnemyPoolService>();
            using (var peer = new Peer())
            {
                Assert.True(_game.RunUntil(() => enemies.EnemyPool.ContainsKey(peer.Id)), "the other player did not appear");
                var enemy = enemies.EnemyPool[peer.Id].Enemy;
                // Onto the block under the aim, in the camera's view.
                var there = new Vector3(spot.X + 0.5f, spot.Y + 1, spot.Z + 0.5f);
                peer.Send(pMessage.Type.player_move_action, new pPlayerMoveAction { player_position = Position(there.x, there.y, there.z) });
                Assert.True(_game.RunUntil(() => enemy.IsVisible && Vector3.Distance(enemy.Position, there) < 0.1f), "the other player did not come into view");
                // A turn in view shows at once, not one move later.
                var turned = Position(there.x, there.y, there.z);
                turned.yaw = 64;
                peer.Send(pMessage.Type.player_move_action, new pPlayerMoveAction { player_position = turned });
                Assert.True(_game.RunUntil(() => enemy.Rotation.y > 89), "the other player did not turn");
                Assert.Equal(Quaternion.Euler(enemy.Rotation), ((EnemyView)enemies.EnemyPool[peer.Id]).Obj.Transform.Rotation);
                peer.Send(pMessage.Type.hand_action, new pHandAction { gesture = HandGesture.CLICK });
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Animator>().Any(a => a.transform.root.name == "Enemies" && a.playing != null)), "the gesture did not show");
                // Behind the player's back, within the other's reach.
                peer.Send(pMessage.Type.put_block_action, new pPutBlockAction { chunk_position = new pChunkPosition(), block_index = World(8, 52, 5), block_tdl = 5 });
                Assert.True(_game.RunUntil(() => (int)Map.GetBlockData(8, 52, 5).Id == 5), "the other player's block did not appear");
                peer.Send(pMessage.Type.put_block_action, new pPutBlockAction { chunk_position = new pChunkPosition(), block_index = World(8, 52, 5) });
            }
            Assert.True(_game.RunUntil(() => enemies.EnemyPool.Count == 0), "the other player did not leave");
        }

        [Fact]
        public void ARestingFingerHighlightsTheBlockAndLessThanTheToolsDigTimeLeavesIt()
        {
            Vector3i block = ToAimedBlock();
            int id = (int)Map.GetBlockData(block.X, block.Y, block.Z).Id;
            var cursor = _game.Get<ICubeCursor>();
            // The creative hand digs in the base dig time, 2.2 s, after the 0.45 s still-finger delay.
            Input.SetTouch(0, Aim);
            _game.Frames(70);
            Assert.True(cursor.Enabled && Vector3.Distance(cursor.Obj.Transform.Position, Vector3i.Map2UnityPosition(block)) < 1f, "the block was not highlighted");
            Input.ReleaseTouch(0);
            // The lifted finger ends the dig 50 ms later.
            Assert.True(_game.RunUntil(() => !cursor.Enabled), "the highlight stayed");
            Assert.Equal(id, (int)Map.GetBlockData(block.X, block.Y, block.Z).Id);
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 999999)]
        public void SpawnZoneAndOthersRentedChunkRefuseDigAndPut(bool spawn, long renter)
        {
            Vector3i block = ToAimedBlock();
            // The aimed block and its neighbours, where a dig or a put would change something.
            Func<int[]> around = () => Enumerable.Range(0, 27).Select(i => (int)Map.GetBlockData(block.X + i % 3 - 1, block.Y + i / 3 % 3 - 1, block.Z + i / 9 - 1).Id).ToArray();
            int[] before = around();
            PickInventoryItem(3);
            IChunk chunk = Map.GetChunk(Chunk.ToChunkPosition(block));
            string message = spawn ? Planet.Enums.LangResources.ActionErrors.SpawnZoneRestriction : Planet.Enums.LangResources.ActionErrors.ModifyRentChunkRestriction;
            chunk.Update(renter, spawn);
            try
            {
                Hold(Aim, 90);
                Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text.Contains(message))), "no refusal shown");
                Hold(Aim, 1);
                _game.Frames(10);
                Assert.Equal(before, around());
            }
            finally
            {
                chunk.Update(0, false);
            }
        }

        /// <summary>
        /// On the map at the spawn (chunk 0, 0), facing north, with the touches on: the player is
        /// teleported home (the map window's Home) from wherever an earlier test left it.
        /// </summary>
        private void ToHome()
        {
            _game.ToWorld();
            var player = _game.Get<IPlayerController>();
            Func<bool> home = () => player.ChunkPosition == new Vector2i(0, 0) && Mathf.Abs(player.Position.x - 8.5f) + Mathf.Abs(player.Position.z - 8.5f) < 0.01f;
            if (!home() || Math.Abs(Math.IEEERemainder(player.HeadRotation.y, 360)) > 0.01)
            {
                // The server takes one teleport in two seconds.
                var teleports = _game.Get<ITeleportService>();
                Assert.True(_game.RunUntil(() =>
                {
                    if (!teleports.IsTeleportation)
                        teleports.TeleportToSpawn();
                    Thread.Sleep(20);
                    return home() && player.Enabled;
                }, 300), "the player did not get home");
            }
            Thread.Sleep(100);
            _game.Frames(2);
        }

        /// <summary>Brings the game home and looks down until the aim point falls on a block within reach.</summary>
        private Vector3i ToAimedBlock()
        {
            ToHome();
            var player = _game.Get<IPlayerController>();
            var rays = _game.Get<IRayBoxCollisionService>();
            for (int i = 0; i < 5 && rays.Raycast(true, player.ScreenPointToRay(Aim)) == null; i++)
                Swipe(new Vector2(900, 400), new Vector2(900, 360));
            Vector3i? block = rays.Raycast(true, player.ScreenPointToRay(Aim));
            Assert.True(block.HasValue, "no block under the aim");
            return block.Value;
        }

        /// <summary>Opens the inventory, taps the stack at the index, closes it; gives the stack now in the hand.</summary>
        private ItemStack PickInventoryItem(int index)
        {
            _game.Click(InventoryButton);
            string path = string.Format(InventoryItem, index);
            Assert.True(_game.RunUntil(() => GameHarness.Shown(path)), "the inventory did not show");
            _game.Click(path);
            ItemStack picked = _game.Get<IPlayerController>().CurrentItem;
            _game.Click(InventoryButton);
            // Touches come back 50 ms after the window closes.
            Thread.Sleep(100);
            _game.Frames(5);
            return picked;
        }

        /// <summary>A finger resting at a point for the frames (one frame taps), then lifted; the lift ends a dig 50 ms later.</summary>
        private void Hold(Vector2 at, int frames)
        {
            Input.SetTouch(0, at);
            _game.Frames(frames);
            Input.ReleaseTouch(0);
            Thread.Sleep(60);
            _game.Frames(5);
        }

        private void Swipe(Vector2 from, Vector2 to)
        {
            for (int i = 0; i <= 10; i++)
            {
                Input.SetTouch(0, Vector3.Lerp(from, to, i / 10f));
                _game.Frames(1);
            }
            Input.ReleaseTouch(0);
            _game.Frames(5);
        }

        /// <summary>The protocol's index of a block of chunk 0, 0 (x * 4096 + z * 256 + y).</summary>
        private static int World(int x, int y, int z)
        {
            return x << 12 | z << 8 | y;
        }

        private static int Index(Vector3i block)
        {
            return World(block.X & 15, block.Y, block.Z & 15);
        }

        private static pMapPosition Position(float x, float y, float z)
        {
            return new pMapPosition { chunk_position = new pChunkPosition(), x = x, y = y, z = z };
        }
    }
}
