/*
 * Attribute that carries a single method name, given at construction and exposed read-only through
 * Method.
 */
using System;

using Arthea.Connections.Players;
using Arthea.Globals;

namespace Arthea.Creation.Attributes
{
    public class CustomEditAttribute : Attribute
    {

        #region Constructors

        public CustomEditAttribute( string method )
        {
            this.method = method;
        }
        #endregion

        #region Public Properties
        public string Method
        {
            get { return method; }
        }
        #endregion


        #region Fields
        private readonly string method;
        #endregion
    }
}
