using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Media;
using System.Xml.Serialization;
using XUtils.Graphics;

namespace XUtils.Resources
{
  /// <summary>
  /// Soubory pribalene k sestave: polozky WPF Resource ("/sestava;component/cesta", ulozene
  /// v "sestava.g.resources"), jinak EmbeddedResource se jmenem koncicim cestou (s '.' misto '/').
  /// </summary>
  public static class ResourceHelper
  {
    /// <summary>
    /// AssemblyDir ... cesta relativne ke koreni zadane sestavy
    /// </summary>
    public enum EnumLocation { AssemblyDir }

    /// <summary>
    /// Obsah souboru; asm null ... sestava programu. null kdyz soubor neni.
    /// </summary>
    public static byte[] GetLocalFileAsBytes(string relPath, Assembly asm = null)
    {
      using (Stream stream = GetStream(asm ?? Assembly.GetEntryAssembly(), relPath))
      {
        if (stream == null) { return null; }
        using (MemoryStream ms = new MemoryStream())
        {
          stream.CopyTo(ms);
          return ms.ToArray();
        }
      }
    }

    /// <summary>
    /// XML soubor sestavy (kratke jmeno) nacteny jako trida
    /// </summary>
    public static T GetXmlFileAsClass<T>(string resourcePath, string assemblyShortName)
    {
      Assembly asm = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyShortName) ?? Assembly.Load(new AssemblyName(assemblyShortName));
      using (Stream stream = GetStream(asm, resourcePath))
      {
        if (stream == null) { throw new FileNotFoundException("Resource not found: /" + assemblyShortName + ";component/" + resourcePath); }
        return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
      }
    }

    /// <summary>
    /// Obrazek ze sestavy; null kdyz neni
    /// </summary>
    public static ImageSource GetBitmapImage(string path, EnumLocation location, Assembly asm)
    {
      byte[] data = GetLocalFileAsBytes(path, asm);
      return data == null ? null : ImageCommon.BitmapImageFromBytes(data);
    }

    static Stream GetStream(Assembly asm, string path)
    {
      if (asm == null || path == null) { return null; }
      path = path.Replace('\\', '/').TrimStart('/');
      string asmName = asm.GetName().Name;
      if (asm.GetManifestResourceNames().Contains(asmName + ".g.resources"))
      {
        Stream stream = new ResourceManager(asmName + ".g", asm).GetStream(path.ToLowerInvariant());
        if (stream != null) { return stream; }
      }
      string suffix = "." + path.Replace('/', '.');
      string name = asm.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase) || n.Equals(path, StringComparison.OrdinalIgnoreCase));
      return name == null ? null : asm.GetManifestResourceStream(name);
    }
  }
}
