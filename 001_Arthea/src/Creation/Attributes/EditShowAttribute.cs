using System;

namespace Arthea.Creation.Attributes
{
    /// <summary>
    /// Marks a member that the property editor shows even though it is not saved.
    /// </summary>
    public class EditShowAttribute : Attribute
    {
        #region Constructors

        public EditShowAttribute()
        {
            /* empty */
        }
        #endregion
    }
}
