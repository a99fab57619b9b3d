/*
 * Holds a list of cRaceRef entries on top of ArrayList, adding typed overloads. The cRace
 * overloads either store the race's cached reference or match entries by name through
 * IsReferenceTo, which ignores case and surrounding spaces. Because Add and Remove hide the base
 * methods with new, they only apply when the variable's static type is cRaceList.
 */
using System;
using System.Collections;

namespace AlbeNo.Core.MUD.Entities.PC
{
	public class cRaceList : ArrayList
    {
		/// <summary>
		/// Copies the references in array order. ArrayList.AddRange throws for a null array.
		/// </summary>
		public static cRaceList FromArray(cRaceRef[] RRA)
		{
			cRaceList cRL = new cRaceList();
			cRL.AddRange(RRA);
			return cRL;
		}

		#region Reference List Overloads
		public bool Contains(cRaceRef vRaceRef)
		{
			return base.Contains(vRaceRef);
		}
		
		public new void Remove(cRaceRef vRaceRef)
		{
			base.Remove(vRaceRef);
		}

		public new void Add(cRaceRef vRaceRef)
		{
			base.Add(vRaceRef);
		}

		public new cRaceRef[] ToArray()
		{
			return (cRaceRef[])base.ToArray(typeof(cRaceRef));
		}

		public int IndexOf(cRaceRef vRaceRef)
		{
			return base.IndexOf(vRaceRef);
		}

		/// <summary>
		/// Returns the race of the first entry whose name matches. That can be null for a reference
		/// built only from a name and not attached.
		/// </summary>
		public cRace GetMatchTo(cRaceRef vRaceRef)
		{
			foreach(cRaceRef cPCR in this)
			{
				if( cPCR.IsReferenceTo(vRaceRef))
					return cPCR.Obj;
			}
			return null;
		}

		#endregion

		#region Overloaded List Methods
		public bool Contains(cRace vRace)
		{
			foreach(cRaceRef cPCR in this)
			{
				if(cPCR.IsReferenceTo(vRace))
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Walks backwards so that RemoveAt does not shift entries not yet visited. Every entry
		/// with a matching name is removed, whereas Remove(cRaceRef) drops only the first entry
		/// equal to that exact object.
		/// </summary>
		public new void Remove(cRace vRace)
		{
			for(int i=Count-1;i>=0;i--)
			{
				cRaceRef cPCR = (cRaceRef)this[i];
				if(cPCR.IsReferenceTo(vRace))
					base.RemoveAt(i);
			}
		}

		public new void Add(cRace vRace)
		{
			base.Add(vRace.CreateReference());
		}
			
		public int IndexOfRefTo(cRace vRace)
		{
			cRaceRef CNR = vRace.CreateReference();
			for(int i=0;i<Count;i++)
			{
				// The exact type check skips entries that are not cRaceRef before the cast.
				if( typeof(cRaceRef) == this[i].GetType() && CNR.IsReferenceTo((cRaceRef)this[i]))
					return i;
			}
			return -1;
		}
		
		#endregion

		#region Static Filter Methods
		/// <summary>
		/// These helpers return new arrays and never change the input. The first two filter by
		/// IsValidForChar and its negation; the third filters by the VisibleAtCreation flag.
		/// </summary>
		private static cRaceRef[] ValidForChar(cRaceRef[] vRaces, cPlayerCharacter vChar)
		{
			ArrayList validSet = new ArrayList();
			foreach(cRaceRef CN in vRaces)
			{
				if(CN.Obj.IsValidForChar(vChar))
					validSet.Add(CN);
			}
			return (cRaceRef[])validSet.ToArray(typeof(cRaceRef));
		}			
		private static cRaceRef[] InvalidForChar(cRaceRef[] vRaces, cPlayerCharacter vChar)
		{
			ArrayList invalidSet = new ArrayList();
			foreach(cRaceRef CN in vRaces)
			{
				if( !CN.Obj.IsValidForChar(vChar))
					invalidSet.Add(CN);
			}
			return (cRaceRef[])invalidSet.ToArray(typeof(cRaceRef));
		}
			
		private static cRaceRef[] VisibleAtCreation(cRaceRef[] vRaces, bool vVisibility)
		{
			ArrayList visibleSet = new ArrayList();
			foreach(cRaceRef CN in vRaces)
			{
				if(CN.Obj.VisibleAtCreation == vVisibility)
					visibleSet.Add(CN);
			}
			return (cRaceRef[])visibleSet.ToArray(typeof(cRaceRef));
		}			
		#endregion
	}
}
