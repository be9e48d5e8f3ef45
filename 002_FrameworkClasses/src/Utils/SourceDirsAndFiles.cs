/*
 * Picks subdirectories of a root one at a time through a RandomCollection and, for each registered
 * ident, records the first file in that directory whose name starts with the ident. Setting
 * Directory loads the subdirectories and picks one at once, so idents registered later stay null
 * until the next Next. The indexer can advance to a new directory when it is read with the ident
 * named by NextByIdent.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XUtils.Collections;


namespace Utils
{
    public class SourceDirsAndFiles
    {
        public enum EnumMode
        {
            None,AutoReload
        }
        RandomCollection<string> possibilities = new RandomCollection<string>(true);
        Dictionary<string, string> ident2file = new Dictionary<string, string>();
        public EnumMode Mode { get; set; }
        public string Directory
        {
            set
            {
                possibilities.Source = new List<string>(System.IO.Directory.GetDirectories(value));
                Next();
            }
        }

        public void AddIdent(params string[] idents)
        {
            foreach (var ident in idents)
            {
                // Adding an ident that is already registered throws.
                ident2file.Add(ident, null);
            }
        }
        public string[] Idents
        {
            set
            {
                AddIdent(value);
            }
        }

        public string NextByIdent { get; set; }

        public void Next()
        {
            // None is 0, so HasFlag(AutoReload) is true only when AutoReload is set; only then is
            // an exhausted collection refilled.
            if (possibilities.HasNext == false && Mode.HasFlag(EnumMode.AutoReload))
            {
                possibilities.Reload();
            }
            string dir = possibilities.Next();
            string file = string.Empty;
            foreach (var ident in ident2file.Keys.ToArray())
            {
                try
                {
                    // The pattern ident + "*.*" makes ident "img" match "img01.png"; when there is
                    // no match, indexing [0] throws and the ident maps to null.
                    file = System.IO.Directory.GetFiles(dir, ident + "*.*")[0];
                }
                catch
                {
                    file = null;
                }
                ident2file[ident] = file;
            }
        }
        public string GetByIdent(string ident)
        {
            if (ident2file.ContainsKey(ident))
            {
                return ident2file[ident];
            }
            return null;
        }
        public string this[string ident]
        {
            get
            {
                // Reading the NextByIdent ident first moves every ident to a new directory, and
                // later reads of other idents use that same directory.
                if (string.IsNullOrWhiteSpace(NextByIdent) == false && ident == NextByIdent)
                {
                    Next();
                }
                if (ident2file.ContainsKey(ident))
                {
                    return ident2file[ident];
                }
                return null;
            }
        }

        /// <summary>
        /// Keeps the registered idents but forgets their files, so lookups return null until the
        /// next Next.
        /// </summary>
        public void Clear()
        {
            foreach (var ident in ident2file.Keys.ToArray())
            {
                ident2file[ident] = null;
            }
        }
    }
}
