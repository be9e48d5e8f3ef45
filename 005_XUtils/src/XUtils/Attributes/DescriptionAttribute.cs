using System;

namespace XUtils.Attributes
{
    /// <summary>
    /// Popisek hodnoty enum, e.g. [Description(Name = "Admin")]
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DescriptionAttribute : Attribute
    {
        /// <summary>
        /// Text shown for the member
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Whole text of the description
        /// </summary>
        public string TextTotal()
        {
            return Name;
        }
    }
}
