/*
 * A list of strings that keeps its entries unique. It offers membership through the indexer,
 * toggling through Toggle and CustomEdit, and prints itself as comma-separated text.
 */
using System.Collections.Generic;
using System.Text;
using Arthea.Connections.Players;
using Arthea.Creation;
using Arthea.Creation.Interfaces;

namespace Arthea.Collections
{
    public class StringList : List<String>, ICustomEdit
    {
        public bool this[String arg]
        {
            get { return Contains(arg); }
        }


        #region IAdd Members
        /// <summary>
        /// Appends only when the string is absent and returns false for a duplicate, which Toggle
        /// uses to decide to remove it instead.
        /// </summary>
        public bool Add( String str )
        {
            if (!Contains(str))
            {
                base.Add(str);
                return true;
            }
            return false;
        }
        #endregion

        #region IToggle Members

        public void Toggle( String str )
        {
            if (!Add(str))
                Remove(str);
        }

        #endregion

        #region IToString Members

        public override string ToString( )
        {
            StringBuilder sb = new StringBuilder();

            foreach (String str in this)
            {
                sb.Append( str );
                sb.Append( "," );
            }

            // Drops the trailing comma: for ["a", "b"] the result is "a,b", and an empty list
            // gives an empty string.
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }
        #endregion

        #region ICustomEdit Members

        public void CustomEdit( Player player, OlcField editor, String argument )
        {
            if (Contains(argument))
                Remove(argument);
            else
                Add(argument);
            
            player.WriteLine("{0} toggled.", editor.Name);
        }

        #endregion
    }
}
