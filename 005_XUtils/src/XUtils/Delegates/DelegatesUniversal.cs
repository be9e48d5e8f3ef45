/*
 * Declares general-purpose delegate types, from no arguments up to a typed argument returning a
 * string, used for callbacks such as the caption function of the enum combo-box filler.
 */
namespace XUtils.Delegates
{
    /// <summary>
    /// Universal delegates
    /// </summary>
    public static class DelegatesUniversal
    {
        public delegate void DelegateUniversalVoidToVoid();

        public delegate void DelegateUniversalObjectToVoid(object value);

        public delegate void DelegateUniversalGenerToVoid<T>(T value);

        public delegate string DelegateUniversalGenerToString<T>(T value);
    }
}
