using System.Collections.Generic;

namespace XUtils.Infos
{
    /// <summary>
    /// One author of the program (config XML item Author)
    /// </summary>
    public class InfoAuthor
    {
        public string Header { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }
        public string Contact { get; set; }
        public string Address { get; set; }
        public string Note { get; set; }
    }

    public static class InfoAuthorsStatic
    {
        public static List<InfoAuthor> Infos { get; } = new List<InfoAuthor>();
    }
}
