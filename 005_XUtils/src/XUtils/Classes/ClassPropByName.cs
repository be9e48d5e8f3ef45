namespace XUtils.Classes
{
    /// <summary>
    /// Item reflection set a get
    /// </summary>
    public class ClassPropByName
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source">Source</param>
        public ClassPropByName(object source = null)
        {
            this.Source = source;
        }
        
        /// <summary>
        /// Source items
        /// </summary>
        public object Source { get; set; }

        /// <summary>
        /// Set prop by name
        /// </summary>
        /// <typeparam name="T">Prop items</typeparam>
        /// <param name="propName">Property name</param>
        /// <param name="value">Value</param>
        public void Set<T>(string propName, T value)
        {
            // With no Source or a blank name, Set does nothing and does not throw.
            if (this.Source == null) return;
            if (string.IsNullOrWhiteSpace(propName)) return;
            // Type.GetProperty returns null for an unknown name, so this throws. The value must
            // also be assignable to the property type.
            this.Source.GetType().GetProperty(propName).SetValue(this.Source, value);
        }

        /// <summary>
        /// Get prop by name
        /// </summary>
        /// <typeparam name="T">Prop items</typeparam>
        /// <param name="propName">Property name</param>
        public T Get<T>(string propName)
        {
            if (this.Source == null) return default(T);
            if (string.IsNullOrWhiteSpace(propName)) return default(T);
            // The cast unboxes, so T must match the stored type exactly. For example, an int
            // property cannot be read as long.
            return (T)this.Source.GetType().GetProperty(propName).GetValue(this.Source);
        }
    }
}
