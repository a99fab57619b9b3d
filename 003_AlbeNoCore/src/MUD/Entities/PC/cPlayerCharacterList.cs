using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace AlbeNo.Core.MUD.Entities.PC
{
	/// <summary>
	/// Summary description for cPlayerCharacterList.
	/// </summary>
	public class cPlayerCharacterList : ArrayList
	{
		/// <summary>
		/// The Ref methods cast every entry to cPlayerCharacterRef, and the MatchTo methods cast to
		/// cPlayerCharacter, so a list should hold one kind only. Matching is by name, ignoring
		/// case and surrounding spaces.
		/// </summary>
		public bool Contains(cPlayerCharacterRef vPCRef)
		{
			foreach(cPlayerCharacterRef vCurPC in this)
			{
				if(vPCRef.IsReferenceTo(vCurPC))
				{
					return true;
				}
			}

			return false;
		}

		public void Remove(cPlayerCharacterRef vPCRef)
		{
			if(!this.Contains(vPCRef))
			{
				return; // because there is nothing to remove
			}

			foreach(cPlayerCharacterRef vCurPC in this)
			{
				if(vPCRef.IsReferenceTo(vCurPC))
				{
					// Returning right after the removal avoids resuming enumeration on a changed
					// ArrayList, which throws. Only the first match is removed.
					this.Remove((Object)vCurPC);
					return;
				}
			}

            // If we get here, then we nor found a match, nor did we find any errors, so do nothing
            // except return.
        }

		public void Add(cPlayerCharacterRef vPCRef)
		{
			base.Add(vPCRef);
		}

		/// <summary>
		/// Returns the first position whose name matches, or -1.
		/// </summary>
		public int IndexOf(cPlayerCharacterRef vPCRef)
		{
            if (!this.Contains(vPCRef)) return -1; // then the item is not in this list at all, so we return -1.

            for (int i = 0; i < this.Count; i++)
		    {
		        // Entries of another type are skipped rather than cast.
		        if (typeof(cPlayerCharacterRef) == this[i].GetType())
		        {
                    if (vPCRef.IsReferenceTo((cPlayerCharacterRef)this[i])) return i;
                }
		    }

            return -1;
		}

		public cPlayerCharacter GetMatchTo(cPlayerCharacterRef vPCRef)
		{
            if (!this.ContainsMatchTo(vPCRef)) return null; // then the item is not in this list at all, so we return no match
			
            foreach(cPlayerCharacter vCurPC in this)
			{
				if(vPCRef.IsReferenceTo(vCurPC))
				{
					return vCurPC;
				}
			}

			return null;
		}

		public bool ContainsMatchTo(cPlayerCharacterRef vPCRef)
		{
			foreach(cPlayerCharacter vCurPC in this)
			{
				if(vPCRef.IsReferenceTo(vCurPC))
				{
					return true;
				}
			}

			return false;
		}

		public void RemoveMatchTo(cPlayerCharacterRef vPCRef)
		{
			if(!this.ContainsMatchTo(vPCRef))
			{
				return; // because there is nothing to remove
			}

			foreach(cPlayerCharacter vCurPC in this)
			{
				if(vPCRef.IsReferenceTo(vCurPC))
				{
					this.Remove((Object)vCurPC);
					return;
				}
			}

			// If we get here, then we nor found a match, nor did we find any errors, so do nothing
			// except return.
		}

		public int IndexOfMatchTo(cPlayerCharacterRef vPCRef)
		{
            if (!this.ContainsMatchTo(vPCRef)) return -1; // then the item is not in this list at all, so we return -1.

            for (int i = 0; i < this.Count; i++)
		    {
		        if (typeof(cPlayerCharacter) == this[i].GetType())
		        {
		            if (vPCRef.IsReferenceTo((cPlayerCharacter)this[i])) return i;
				}
		    }

            return -1;
		}
	}
}
