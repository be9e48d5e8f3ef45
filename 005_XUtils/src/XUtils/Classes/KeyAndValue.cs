namespace XUtils.Classes
{
    /// <summary>
    /// Pair with properties Key and Value
    /// </summary>
    public class KeyAndValue<TK, TV>
    {
        public TK Key { get; set; }
        public TV Value { get; set; }
    }
}
