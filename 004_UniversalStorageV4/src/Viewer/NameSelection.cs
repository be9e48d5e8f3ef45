namespace UniversalStorageV4.Viewer
{
    /// <summary>
    /// Letter range of the patient filter (first letter of the surname); from = to = 0 means all.
    /// </summary>
    public class NameSelection
    {
        public char from;
        public char to;
    }
}
