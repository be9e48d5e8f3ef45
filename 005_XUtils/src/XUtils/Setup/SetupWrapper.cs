using System.IO;
using XUtils.DirsAndFiles;
using XUtils.Xml;

namespace XUtils.Setup
{
    /// <summary>
    /// One settings file (XML) and its place: base folder of LocationType + InPath + FilePath,
    /// file FileName (".xml" added when it has no extension).
    /// </summary>
    public abstract class SetupWrapper
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public string InPath { get; set; }
        public SpecialDirs.EnumLocationType LocationType { get; set; }
        public bool IsLoaded { get; protected set; }

        /// <summary>
        /// true ... settings missing on disk are written at once when created
        /// </summary>
        protected readonly bool saveOnCreate;

        /// <summary>
        /// File the settings were last loaded from
        /// </summary>
        protected string loadedFrom;

        protected SetupWrapper(bool saveOnCreate)
        {
            this.saveOnCreate = saveOnCreate;
        }

        public string FullDir => SpecialDirs.GetDirectoryFullPath(LocationType, InPath, FilePath);

        public string FullFileName => Path.Combine(FullDir, string.IsNullOrEmpty(Path.GetExtension(FileName)) ? FileName + ".xml" : FileName);

        /// <summary>
        /// Loads the file, or creates default settings when it is missing or unreadable. With
        /// reload false, settings already loaded from the same file are kept.
        /// </summary>
        public abstract void LoadOrCreate(bool reload = true);

        public abstract void Save();
    }

    public class SetupWrapper<T> : SetupWrapper where T : class, new()
    {
        public T Items { get; private set; } = new T();

        public SetupWrapper(bool saveOnCreate) : base(saveOnCreate)
        {
        }

        public override void LoadOrCreate(bool reload = true)
        {
            string file = FullFileName;
            if (!reload && IsLoaded && loadedFrom == file)
                return;

            T items = XmlSerialization.XmlFileToClass<T>(Path.GetDirectoryName(file), Path.GetFileName(file));
            Items = items ?? new T();
            IsLoaded = true;
            loadedFrom = file;

            if (items == null && saveOnCreate)
                Save();
        }

        public override void Save()
        {
            string file = FullFileName;
            XmlSerialization.ClassToXmlFile(Path.GetDirectoryName(file), Path.GetFileName(file), Items);
        }
    }
}
