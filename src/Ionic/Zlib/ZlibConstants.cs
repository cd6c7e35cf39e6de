namespace Ionic.Zlib
{
    /// <summary>
    /// Status of the block being built. NeedMore is fixed at 0 and the rest follow in declaration
    /// order, so a member added anywhere but the end renumbers those after it.
    /// </summary>
    internal enum BlockState
    {
        NeedMore = 0,
        BlockDone,
        FinishStarted,
        FinishDone,
    }

    /// <summary>
    /// Describes how compression should be performed.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// Level 0:  simply copies the input data to the output data; adds the
        /// zlib header (2 bytes) and checksum (4 bytes).
        /// </summary>
        Level0 = 0,

        /// <summary>
        /// Synonym for <see cref="Level0"/>.
        /// </summary>
        None = Level0,

        /// <summary>
        /// Synonym for <see cref="Level1"/>.
        /// </summary>
        /// <remarks>
        /// This level provides the fastest compression, with lower compression ratios but higher
        /// speed.
        /// </remarks>
        BestSpeed = Level1,

        /// <summary>
        /// Compression level 1.
        /// </summary>
        Level1 = 1,

        /// <summary>
        /// Compression level 2.
        /// </summary>
        Level2 = 2,

        /// <summary>
        /// Compression level 3.
        /// </summary>
        Level3 = 3,

        /// <summary>
        /// Compression level 4.
        /// </summary>
        Level4 = 4,

        /// <summary>
        /// Compression level 5.
        /// </summary>
        Level5 = 5,

        /// <summary>
        /// Synonym for <see cref="Level6"/>.
        /// </summary>
        Default = Level6,

        /// <summary>
        /// Compression level 6.
        /// </summary>
        Level6 = 6,

        /// <summary>
        /// Compression level 7.
        /// </summary>
        Level7 = 7,

        /// <summary>
        /// Compression level 8.
        /// </summary>
        Level8 = 8,

        /// <summary>
        /// Synonym for <see cref="Level9"/>.
        /// </summary>
        /// <remarks>
        /// This level provides the highest level of compression available, but with
        /// lower speed.
        /// </remarks>
        BestCompression = Level9,

        /// <summary>
        /// Compression level 9.
        /// </summary>
        Level9 = 9
    }

    /// <summary>
    /// An enum to specify the direction of transcoding - whether to compress or decompress.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Used to indicate that the codec should compress the data.
        /// </summary>
        Compress = 0,

        /// <summary>
        /// Used to indicate that the codec should decompress the data.
        /// </summary>
        Decompress = 1,
    }

    /// <summary>
    /// Describes the strategy the compressor should use.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used most effectively with data produced by a
        /// filter or predictor.  By this definition, filtered data consists mostly of small
        /// values with a somewhat random distribution.  In this case, the compression algorithm
        /// is tuned to compress them better.  
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no
        /// string matching.
        /// </summary>
        HuffmanOnly = 2,
    }

    /// <summary>
    /// No explicit values, so Store is 0, Fast 1 and Slow 2. Anything that relies on these numbers
    /// depends on the declaration order.
    /// </summary>
    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow,
    }

    /// <summary>
    /// Describes how pending output should be flushed.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// No flush at all.
        /// </summary>
        None = 0,

        /// <summary>
        /// Closes the current block, but doesn't flush it to
        /// the output.
        /// </summary>
        Partial,

        /// <summary>
        /// Value 2. The unnumbered members count on from Partial = 1, matching zlib's own flush
        /// codes, so their order must not change. A sync flush emits all pending output on a byte
        /// boundary.
        /// </summary>
        Sync,

        /// <summary>
        /// Value 3. Like Sync, but also resets the compression state so decompression can restart
        /// from here, at some cost in ratio.
        /// </summary>
        Full,

        /// <summary>
        /// Value 4. Completes the stream, and no further input is expected after it.
        /// </summary>
        Finish,
    }

    /// <summary>
    /// Constants for the Zlib library.
    /// </summary>
    public static class ZlibConstants
    {
        /// <summary>
        /// The maximum number of window bits for the Deflate algorithm.
        /// </summary>
        public const int WindowBitsMax = 15; // 32K LZ77 window

        /// <summary>
        /// The default number of window bits for the Deflate algorithm.
        /// </summary>
        public const int WindowBitsDefault = WindowBitsMax;

        /// <summary>
        /// indicates everything is A-OK
        /// </summary>
        public const int Z_OK = 0;

        /// <summary>
        /// Indicates that the last operation reached the end of the stream.
        /// </summary>
        public const int Z_STREAM_END = 1;

        /// <summary>
        /// The operation ended in need of a dictionary.
        /// </summary>
        public const int Z_NEED_DICT = 2;

        /// <summary>
        /// There was an error with the stream - not enough data, not open and readable, etc.
        /// </summary>
        public const int Z_STREAM_ERROR = -2;

        /// <summary>
        /// There was an error with the data - not enough data, bad data, etc.
        /// </summary>
        public const int Z_DATA_ERROR = -3;

        /// <summary>
        /// There was an error with the working buffer.
        /// </summary>
        public const int Z_BUF_ERROR = -5;

        /// <summary>
        /// The size of the working buffer used in the ZlibCodec class.  Defaults to 16384 bytes.
        /// </summary>
        public const int WorkingBufferSizeDefault = 16384;
        /// <summary>
        /// The minimum size of the working buffer used in the ZlibCodec class.  Currently it is 1024 bytes.
        /// </summary>
        public const int WorkingBufferSizeMin = 1024;
    }

    /// <summary>
    /// Explicit, non-contiguous values from 1950, so they cannot serve as array indexes, and
    /// default(ZlibStreamFlavor), which is 0, matches none of them.
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
