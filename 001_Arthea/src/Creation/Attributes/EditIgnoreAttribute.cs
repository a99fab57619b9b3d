/*
 * Marker attribute that carries no data; only its presence can be checked.
 */
using System;
using Arthea.Util;

namespace Arthea.Creation.Attributes
{
    public class EditIgnoreAttribute : Attribute
    {
        #region Constructors

        public EditIgnoreAttribute()
        {
            /* empty */
        }        
        #endregion
    }
}
