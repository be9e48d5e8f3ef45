/*
 * Holds the shared glasses setup used by the colour code. Init points it at the task's glasses
 * setup file and then loads or creates that file.
 */
namespace FrameworkUtils.ColorGlasses
{
    using FrameworkClasses.Common;
    using XUtils.DirsAndFiles;
    using XUtils.Graphics;
    using XUtils.Setup;
    public class GlassesMain
    {
        public static SetupWrapper<GlassesSetup> setup = new SetupWrapper<GlassesSetup>(true);
        public static void Init(IFrameworkTask iFramework)
        {
            setup.FilePath = iFramework.GetSetupPathFile(FrameworkConstants.EnumSetupPathType.NoneOrBasic, 0, null, GlassesConsts.SetupDir);
            setup.FileName = GlassesConsts.SetupFileName;
            setup.LocationType = SpecialDirs.EnumLocationType.Child;
            // File path, name and location type must be set before this call, since it locates the
            // file from them.
            setup.LoadOrCreate(false);
        }
    }
}
