/*
 * A pair of low and high bytes, both zero when the constructor arguments are omitted.
 */
namespace Planet.Model.Map.Block
{
    public struct BlockMetaData
	{
	    public BlockMetaData(byte dataLo = 0, byte dataHi = 0)
	    {
	        DataLo = dataLo;
	        DataHi = dataHi;
	    }

	    public byte DataLo { get; set; }

        public byte DataHi { get; set; }
	}
}
