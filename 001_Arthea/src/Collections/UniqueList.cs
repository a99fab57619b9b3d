using System.Collections.Generic;

namespace Arthea.Collections
{
    /// <summary>
    /// A list that holds each value at most once.
    /// </summary>
    public class UniqueList<T> : List<T>
    {
        /// <summary>
        /// Hides List.Add so a value already present is not added again.
        /// </summary>
        public new void Add( T item )
        {
            if (!Contains(item))
                base.Add(item);
        }
    }
}
