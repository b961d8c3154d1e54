/*
 * Turns one block into mesh data. Build reads a bitmask of visible faces from the block. For each
 * set bit, BuildFace appends that face's indices, vertices and atlas UVs, and BuildFaceLight
 * appends one colour per vertex, shaded by the light at the face's alpha coordinate. With
 * onlyLight set, only the colours are appended. BuildTool instead builds a lone block mesh at the
 * origin with fixed per-face shading. Subclasses override Build, Vertices or BaseFaceLight to
 * change shape or shading.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
	public class BlockBuilder : IBlockBuilder
	{
	    protected ILightCalculationService LightCalcService;
	    protected ISunLightService SunLightService;
		protected readonly IMeshDataFactory MeshDataFactory;
		protected IAtlasResources AtlasResources;

		public BlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
		{
		    LightCalcService = lightCalcService;
            SunLightService = sunLightService;
			MeshDataFactory = meshDataFactory;
			AtlasResources = atlasResources;
		}

	    /// <summary>
	    /// Indexed by the integer value of CubeFace, not by position in Faces. Each entry is the
	    /// base brightness, out of 255, that BuildFaceLight scales and BuildSimpleFaceLight uses
	    /// directly.
	    /// </summary>
	    private readonly byte[] _baseFaceLight = new byte[] // Pseudo Ambient Occlusion
	    {
	    	230, // Front	
	    	230, // Back		
	    	205, // Left		
	    	205, // Right	
	    	255, // Top
            205  // Bottom
        };
		
		/// <summary>
		/// Bit i of the visible-face mask selects Faces[i]: bit 0 Front, 1 Back, 2 Right, 3 Left, 4
		/// Top, 5 Bottom. The same i indexes the vertex arrays, so they must follow this order.
		/// </summary>
		protected readonly CubeFace[] Faces = new[]
		{
			CubeFace.Front,
			CubeFace.Back,
			CubeFace.Right,
			CubeFace.Left,
			CubeFace.Top,
			CubeFace.Bottom
		};

        protected virtual byte[] BaseFaceLight { get { return _baseFaceLight; } }
		
		private readonly Vector3[][] _simpleCubeVertices = new[]
		{
			new[] { // Front
				 new Vector3(0f, 0f, 1f), // 0: left bottom
				 new Vector3(0f, 1f, 1f), // 1: left top
				 new Vector3(1f, 1f, 1f), // 2: right top
				 new Vector3(1f, 0f, 1f)  // 3: right bottom		  
			},
			new[] { // Back
				 new Vector3(1f, 0f, 0f), // 0  
				 new Vector3(1f, 1f, 0f), // 1  
				 new Vector3(0f, 1f, 0f), // 2  
				 new Vector3(0f, 0f, 0f)  // 3 
			},
			new[] { // Right
				 new Vector3(1f, 0f, 1f), // 0
				 new Vector3(1f, 1f, 1f), // 1
				 new Vector3(1f, 1f, 0f), // 2
				 new Vector3(1f, 0f, 0f)  // 3
			},
			new[] { // Left
				 new Vector3(0f, 0f, 0f), // 0
				 new Vector3(0f, 1f, 0f), // 1
				 new Vector3(0f, 1f, 1f), // 2
				 new Vector3(0f, 0f, 1f)  // 3
			},
			new[] { // Top
				 new Vector3(1f, 1f, 0f), // 0
				 new Vector3(1f, 1f, 1f), // 1
				 new Vector3(0f, 1f, 1f), // 2
				 new Vector3(0f, 1f, 0f)  // 3
			},
			new[] { // Bottom
				 new Vector3(0f, 0f, 0f), // 0
				 new Vector3(0f, 0f, 1f), // 1
				 new Vector3(1f, 0f, 1f), // 2
				 new Vector3(1f, 0f, 0f)  // 3
			}
		};

        public virtual Vector3[][] Vertices { get { return _simpleCubeVertices; } }

		/// <summary>
		/// Public static unit cube that Bounds2Vertices scales; it is separate from the instance
		/// arrays returned by Vertices.
		/// </summary>
		public static readonly Vector3[][] VerticesTemplate = new[]
		{
			new[] { // Front
				 new Vector3(0f, 0f, 1f), // 0: left bottom
				 new Vector3(0f, 1f, 1f), // 1: left top
				 new Vector3(1f, 1f, 1f), // 2: right top
				 new Vector3(1f, 0f, 1f)  // 3: right bottom		  
			},
			new[] { // Back
				 new Vector3(1f, 0f, 0f), // 0  
				 new Vector3(1f, 1f, 0f), // 1  
				 new Vector3(0f, 1f, 0f), // 2  
				 new Vector3(0f, 0f, 0f)  // 3 
			},
			new[] { // Right
				 new Vector3(1f, 0f, 1f), // 0
				 new Vector3(1f, 1f, 1f), // 1
				 new Vector3(1f, 1f, 0f), // 2
				 new Vector3(1f, 0f, 0f)  // 3
			},
			new[] { // Left
				 new Vector3(0f, 0f, 0f), // 0
				 new Vector3(0f, 1f, 0f), // 1
				 new Vector3(0f, 1f, 1f), // 2
				 new Vector3(0f, 0f, 1f)  // 3
			},
			new[] { // Top
				 new Vector3(1f, 1f, 0f), // 0
				 new Vector3(1f, 1f, 1f), // 1
				 new Vector3(0f, 1f, 1f), // 2
				 new Vector3(0f, 1f, 0f)  // 3
			},
			new[] { // Bottom
				 new Vector3(0f, 0f, 0f), // 0
				 new Vector3(0f, 0f, 1f), // 1
				 new Vector3(1f, 0f, 1f), // 2
				 new Vector3(1f, 0f, 0f)  // 3
			}
		};

        /// <summary>
        /// Example: a mask of 17 sets bits 0 and 4, so only Front and Top are built. A mask of 0
        /// returns false.
        /// </summary>
        public virtual bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, CubeFace? onlyFace = null)
	    {
            var vertices = block.Vertices;
            var faces = block.GetVisibleFaces(blockData, worldPos, map, onlyFace);
	        if (faces == 0)
	            return false;
	        // 128 lies outside the six face bits; it ends the build with success and emits
	        // nothing.
	        if (faces == 128)
	            return true;

	        for (var i = 0; i < Faces.Length; i++)
	        {
	            if ((faces & (1 << i)) != 0)
	            {
	                var face = Faces[i];
	                if (!onlyLight)
	                    BuildFace(face, block, (Vector3) localPos, mesh, vertices[i], blockData.Metadata);
                    var alphaCoord = worldPos + block.GetAlphaCoords(face);
                    // One colour per vertex keeps colours aligned with vertices. The count comes
                    // from this builder's Vertices property, not from block.Vertices. This runs
                    // even with onlyLight set, so a light-only pass appends colours alone.
                    BuildFaceLight(map, face, alphaCoord, mesh, Vertices[i].Length);
	            }
	        }

	        return true;
	    }
		
		/// <summary>
		/// Uses fixed base shading instead of map light, so no map or position is needed.
		/// </summary>
		public virtual IMeshData BuildTool(Block block, byte metaData = 0)
		{
            var meshData = MeshDataFactory.Create();
            var vertices = block.Vertices;
			for (int i = 0; i < Faces.Length; i++)
			{
                var face = Faces[i];
                // Faces whose UV rect is all zero are skipped entirely, so neither vertices nor
                // colours are added for them.
                if (block.GetFace(face, CardinalDirections.North, metaData).Equals(ZeroRect))
                    continue;
				BuildFace(face, block, Vector3.zero, meshData, vertices[i], metaData);
                BuildSimpleFaceLight(face, meshData);
			}

		    // Shifts the finished mesh by the block's own offset after every face has been added
		    // at the origin.
		    meshData.Translate(block.BaseBuildToolOffset);

			return meshData;
		}

        private static readonly Rect ZeroRect = new Rect(0f, 0f, 0f, 0f);

		protected void BuildSimpleFaceLight(CubeFace face, IMeshData mesh, int vertexCount = 4)
		{
		    var bfl = BaseFaceLight[(int)face];
            var col = new Color32(bfl, bfl, bfl, 255);
		    for (var i = 0; i < vertexCount; i++)
		        mesh.Colors.Add(col);
		}

		protected void BuildFace(CubeFace face, Block block, Vector3 position, IMeshData mesh, Vector3[] vertices, byte metaData = 0)
		{
			var indices = mesh.GetIndices(AtlasResources.GetAtlas(block));
			var uvs = block.GetFace(face, CardinalDirections.North, metaData);

		    // Indices are computed from the vertex count before the new vertices are appended, so
		    // they point at the vertices about to be added; running AddVertices first would shift
		    // them by one face.
		    BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
            BuildUtils.AddVertices(mesh.Vertices, vertices, position);
            BuildUtils.AddFaceUV(uvs, mesh.Uv);
		}

        protected int BuildFaceLight(IMap map, CubeFace face, Vector3i alphaCoord, IMeshData mesh, int vertexCount = 4)
        {
            var blockLight = 15;
            // A cell that can see the sky, with no sun offset, takes full level 15 without reading
            // map data. Otherwise the level is the larger of block light and the offset-shifted
            // sky light, floored at 0.
            if (SunLightService.CurrentLightLevelOffset != 0 || !LightCalcService.CanBlockSeeTheSky(alphaCoord))
            {
                var blockData = map.GetBlockData(alphaCoord.X, alphaCoord.Y, alphaCoord.Z);
                // Example: SkyLight 12, offset -4 and BlockLight 5 give max(0, 8, 5) = 8.
                blockLight = Mathf.Max(0, blockData.SkyLight + SunLightService.CurrentLightLevelOffset, blockData.BlockLight);
            }
            // The level indexes LightCoef directly. With level 8 and base 230, the colour is 230 *
            // LightCoef[8], truncated to a byte.
            var light = (byte)(BaseFaceLight[(int)face] * LightCalculationService.LightCoef[blockLight]);
            var col = new Color32(light, light, light, 255);
            for (var i = 0; i < vertexCount; i++)
                mesh.Colors.Add(col);

            // Returns the light level used, not the colour byte.
            return blockLight;
        }

		/// <summary>
		/// Scales the unit cube template on each axis to make a box anchored at the origin corner.
		/// Example: size (1, 0.5, 1) maps the Top vertex (1, 1, 0) to (1, 0.5, 0). Each call
		/// allocates new arrays.
		/// </summary>
		public static Vector3[][] Bounds2Vertices(Vector3 size)
		{
			var result = new Vector3[VerticesTemplate.GetLength(0)][];
		    for (var i = 0; i < VerticesTemplate.Length; i++)
		    {
		        result[i] = new Vector3[VerticesTemplate[i].Length];
		        for (var j = 0; j < VerticesTemplate[i].Length; j++)
		        {
		            var x = VerticesTemplate[i][j].x*size.x;
		            var y = VerticesTemplate[i][j].y*size.y;
		            var z = VerticesTemplate[i][j].z*size.z;
		            result[i][j] = new Vector3(x, y, z);
		        }
		    }
		    return result;
		}

	}
}
