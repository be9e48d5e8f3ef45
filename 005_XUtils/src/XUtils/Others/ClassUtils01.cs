using System.Collections.Generic;
using System.Linq;

namespace XUtils.Others
{
    public static class ClassUtils01
    {
        /// <summary>
        /// The index-th object of type T in the list, e.g. index 0 of {setup, framework} asked for
        /// the framework type gives the framework. Throws when there is none.
        /// </summary>
        public static T GetClassFromList<T>(this List<object> objs, int index = 0)
        {
            return objs.OfType<T>().ElementAt(index);
        }
    }
}
