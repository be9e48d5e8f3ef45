using XUtils.Attributes;

namespace XUtils.Security
{
    /// <summary>
    /// Result of AppValidationUtils.Validate
    /// </summary>
    public enum EnumValidationState
    {
        [Description(Name = "---")]
        None = 0,
        [Description(Name = "Validace(Internet1)")]
        ErrValWWW,
        [Description(Name = "Validace(Internet2)")]
        ErrValWeb,
        [Description(Name = "Validace(Server)")]
        ErrValSer,
        [Description(Name = "Server(JinaChyba)")]
        ErrValOther,
        [Description(Name = "Server(OutPodpis)")]
        ErrSrvXmlOutSign,
        [Description(Name = "Server(OutObsah)")]
        ErrSrvXmlOutContent,
        /// <summary>
        /// A signed, readable reply arrived; its verdict is in ValidationInfo.State.
        /// </summary>
        [Description(Name = "Data OK")]
        DataOK,
        /// <summary>
        /// Another name of DataOK
        /// </summary>
        [Description(Name = "Data OK")]
        Correct = DataOK,
    }
}
