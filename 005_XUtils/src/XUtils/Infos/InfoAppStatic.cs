namespace XUtils.Infos
{
    /// <summary>
    /// Statistic Info App
    /// </summary>
    public class InfoAppStatic
    {
        /// <summary>
        /// Info app
        /// </summary>
        public static InfoApp info = null;

        /// <summary>
        /// Info app static
        /// </summary>
        static InfoAppStatic()
        {
            // The static constructor makes Info non-null before first use. Only an explicit
            // assignment through the setter can make it null again.
            info = new InfoApp();
        }

        /// <summary>
        /// Info app
        /// </summary>
        public static InfoApp Info
        {
            get
            {
                return info;
            }

            set
            {
                info = value;
            }
        }

        /// <summary>
        /// Inof items
        /// </summary>
        public static XUtils.Infos.IInfoItems InfoItems
        {
            get
            {
                // The field is read on every call, so the items follow whichever InfoApp was
                // assigned last.
                return info.Items;
            }            
        }
    }
}
