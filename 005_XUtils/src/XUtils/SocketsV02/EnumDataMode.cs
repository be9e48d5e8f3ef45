/*
 * Lists five named data modes: two binary ones, then char, string and object.
 */
namespace XUtils.SocketsV02
{
    public enum EnumDataMode
    {
        Binary,
        BinaryField,
        Char,
        String,
        Object
    }
}
