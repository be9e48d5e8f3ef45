namespace FrameworkUtils.ColorGlasses
{
    /// <summary>
    /// Constants shared by the glasses settings: the text group key and where the setup file lives.
    /// </summary>
    public class GlassesConsts
    {
        #region Konstanty

        /// <summary>
        /// Identifikace textů
        /// </summary>
        public const string TextIdent = "GS";

        /// <summary>
        /// Relativní adresář se zadáním
        /// </summary>
        public const string SetupDir = "Glasses";

        /// <summary>
        /// Název souboru se zadáním
        /// </summary>
        public const string SetupFileName = "GlassesSetup";

        #endregion
    }
}
