/*
 * Serializer data kinds and member-selection modes: opt in, opt out, or default.
 */
namespace Gaia.FullSerializer
{
    public enum fsDataType
    {
        Array = 0,
        Object = 1,
        Double = 2,
        Int64 = 3,
        UInt64 = 4,
        Boolean = 5,
        String = 6,
        Null = 7,
    }

    public enum fsMemberSerialization
    {
        OptIn = 0,
        OptOut = 1,
        Default = 2,
    }
}
