namespace UniversalDataV4.Constants
{
    /// <summary>
    /// Type codes of the data values
    /// </summary>
    public static class ConstantTypes
    {
        /// <summary>
        /// Type code of a value: category | element kind (each in its own byte), or an info/level code (third byte).
        /// The Info*/Programs names are the same codes as the level names.
        /// </summary>
        public enum EnumDataValueType
        {
            None = 0,
            // element kinds
            Bol = 1, Byt = 2, I8 = 3, I16 = 4, U16 = 5, I32 = 6, U32 = 7, I64 = 8, U64 = 9, Sgl = 10, Dbl = 11, Str = 12, Prc = 13, Tms = 14, Dtm = 15, Ver = 16,
            KindMask = 0xFF,
            // categories
            Prm = 0x100, Enum = 0x200, Pnt2D = 0x300, Pnt3D = 0x400, Lst = 0x500, Mtx2D = 0x600, Img = 0x700,
            ItmsNumExt = 0x800, ItmsNumPnt3D = 0x900, ItmsTmsPrm = 0xA00, ItmsTmsPnt2D = 0xB00, ItmsTmsPnt3D = 0xC00, InfGrp = 0xD00,
            CategoryMask = 0xFF00,
            StringList = Lst | Str,
            // info and level codes
            User = 0x10000, Patient = 0x20000, Visit = 0x30000, Measure = 0x40000, RsProgram = 0x50000, Set = 0x60000, List = 0x70000,
            InfoPatient = Patient, InfoVisit = Visit, InfoMeasure = Measure, Programs = RsProgram,
            // record kinds
            Presion = 0x80000, Oximetry = 0x90000, Holter = 0xA0000, GsAcc = 0xB0000,
            Unknown = 0x7FFFFFFF
        }
    }

    /// <summary>
    /// Info item codes by the record kind
    /// </summary>
    public static class DataValueTypes
    {
        public const ConstantTypes.EnumDataValueType InfoItemPatient = ConstantTypes.EnumDataValueType.InfoPatient;
        public const ConstantTypes.EnumDataValueType InfoItemTask = ConstantTypes.EnumDataValueType.Programs;
    }
}
