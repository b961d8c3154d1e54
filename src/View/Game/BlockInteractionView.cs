/*
 * Moves one shared cube cursor onto the selected map block, sized and offset by that block's own
 * rules, and hides it on request. The last highlighted position is kept so that repeated calls for
 * the same block skip repositioning and only refresh the break animation.
 */
namespace Planet.View.Game
{
	using Model.Map;
	using Model.Map.Block;
	using Tools.Map;

	public class BlockInteractionView : IBlockInteractionView
	{
		public BlockInteractionView(ICubeCursor cubeCursor, IMap map, IBlockSet blockSet)
		{
			_cubeCursor = cubeCursor;
			_map = map;
			_blockSet = blockSet;
			_cubeCursor.Hide();
		}

		/// <summary>
		/// Stub blocks and ids missing from the block set leave the cursor unchanged.
		/// Indestructible blocks are still positioned, but the cursor stays hidden.
		/// </summary>
		public void HighlightBlock(Vector3i position, float breakTime = 1, bool showBreak = false)
		{
			var blockData = _map.GetBlockData(position);

			if (blockData.IsStub)
			{
				return;
			}

			if (_oldSelectPosition != position)
			{
				Block block = _blockSet[blockData.Id];

				if (block == null)
				{
					return;
				}

				_cubeCursor.SetLocalScale(block.GetCursorSize(blockData.Metadata, _map, position));
				_cubeCursor.SetPosition(Vector3i.Map2UnityPosition(position) + block.GetCenterOffset(blockData.Metadata, _map, position));

				// Hiding here stops any running break animation and resets _oldSelectPosition, so
				// the new position must be stored after this call, not before it.
				HideBlockHighlighting();

				if (!blockData.IsIndestructible)
				{
					_cubeCursor.Show(showBreak, breakTime);
				}
				_oldSelectPosition = position;
			}
			else
			{
				if (showBreak && !blockData.IsIndestructible)
				{
					_cubeCursor.Show(true, breakTime);
				}
			}
		}

		public void HideBlockHighlighting()
		{
			_oldSelectPosition = Vector3i.Zero;
			_cubeCursor.Hide();
		}

		private readonly IMap _map;
		private Vector3i _oldSelectPosition;
		private readonly IBlockSet _blockSet;
		private readonly ICubeCursor _cubeCursor;
	}
}
