// Stand-in for the separate stream-parser library UdpSourceTSParser, which is not part of this
// repository and cannot be had. It holds only the two types that ParseResult names.
namespace UdpSourceTSParser
{
    public enum TS_TYPE
    {
    }

    public enum VidCodec
    {
    }
}
