/*
 * Models player classes and name-based references to them. cClass raises OnNameChange whenever its
 * Name is set; cClassRef either points at a cClass and copies each new name from that event, or
 * holds only a name until Attach binds it to a class whose name matches. cClassList finds entries
 * by comparing names trimmed and lower-cased, never by object identity. Implicit conversions in
 * both directions let a cClass stand in where a cClassRef is expected, and back.
 */
using System;
using System.Collections;
using AlbeNo.Core.MUD.Entities.Common;

namespace AlbeNo.Core.MUD.Entities.PC
{
	
	public class cClass : ICharacterClass
	{

		private PCClassNameChangeEventHandler pvOnNameChange;

		private cClassRef pvMyRef;
		private ArrayList pvForbiddenRaces;
		private string pvName;

		public event PCClassNameChangeEventHandler OnNameChange
		{
			add
			{
				pvOnNameChange = (PCClassNameChangeEventHandler)System.Delegate.Combine(pvOnNameChange, value);
			}
			remove
			{
				pvOnNameChange = (PCClassNameChangeEventHandler)System.Delegate.Remove(pvOnNameChange, value);
			}
		}

		public string Name
		{
			get { return pvName;}
			// The event fires on every set, even when the value is unchanged, and only after the
			// new name is stored, so handlers read the new value.
			set { pvName = value;
				if (pvOnNameChange != null)
					pvOnNameChange(this);
			}
		}

		public cClassRef CreateReference()
		{
			// Reuses the cached reference while its name still matches Name, ignoring case and
			// surrounding spaces; otherwise a new reference is built and cached. Example: Name "
			// Mage" with a cached reference named "mage" keeps the cached one.
			if (pvMyRef == null || pvMyRef.Name.Trim().ToLower() != Name.Trim().ToLower())
				pvMyRef = new cClassRef(this);
			return pvMyRef;
		}

		public ArrayList ForbiddenRaces => pvForbiddenRaces;

		public cClass()
		{
			pvForbiddenRaces = new ArrayList();
		}

		public static implicit operator cClass(cClassRef cPCR)
		{
			return cPCR.Obj;
		}

		public static implicit operator cClassRef(cClass cPC)
		{
			return cPC.CreateReference();
		}
	}

	public class cClassList : System.Collections.ArrayList
	{
		/// <summary>
		/// The foreach casts every element to cClassRef, so the reference methods expect the list
		/// to hold only cClassRef entries.
		/// </summary>
		public bool Contains(cClassRef vClassRef)
		{
			foreach (cClassRef vCurClass in this)
			{
				if (vClassRef.IsReferenceTo(vCurClass))
					return true;
			}
			return false;
		}
		public void Remove(cClassRef vClassRef)
		{
			if (!Contains(vClassRef))
				return;
			foreach (cClassRef vCurClass in this)
			{
				if (vClassRef.IsReferenceTo(vCurClass))
				{
					base.Remove(vCurClass);
					// Breaking right after base.Remove is needed because an ArrayList enumerator
					// fails once the list has changed.
					break;
				}
			}
		}
		public void Add(cClassRef vClassRef)
		{
			base.Add(vClassRef);
		}
		public int IndexOf(cClassRef vClassRef)
		{

			if (!Contains(vClassRef))
				return -1;
			int pCounter = 0;
			for (pCounter = 0; pCounter <= Count - 1; pCounter++)
			{
				if (typeof(cClassRef) == this[pCounter].GetType())
				{
					if (vClassRef.IsReferenceTo((cClassRef)this[pCounter]))
					{
						return pCounter;
					}
				}
			}
			return -1;
		}

		public cClass GetMatchTo(cClassRef vClassRef)
		{
			if (!ContainsMatchTo(vClassRef))
				return null;
			// Here elements are cast to cClass, so the MatchTo methods expect a list of cClass
			// objects.
			foreach (cClass vCurClass in this)
			{
				if (vClassRef.IsReferenceTo(vCurClass))
					return vCurClass;
			}
			return null;
		}
		public bool ContainsMatchTo(cClassRef vClassRef)
		{
			foreach (cClass vCurClass in this)
			{
				if (vClassRef.IsReferenceTo(vCurClass))
					return true;
			}
			return false;
		}
		public void RemoveMatchTo(cClassRef vClassRef)
		{
			if (!ContainsMatchTo(vClassRef))
				return;
			foreach (cClass vCurClass in this)
			{
				if (vClassRef.IsReferenceTo(vCurClass))
				{
					// The cast to object selects ArrayList.Remove; without it the call would bind
					// to Remove(cClassRef) through the implicit conversion.
					Remove((object)vCurClass);
					break;
				}
			}
		}
		public int IndexOfMatchTo(cClassRef vClassRef)
		{

			if (!ContainsMatchTo(vClassRef))
				return -1;
			int pCounter = 0;
			for (pCounter = 0; pCounter <= Count - 1; pCounter++)
			{
				if (typeof(cClass) == this[pCounter].GetType())
				{
					if (vClassRef.IsReferenceTo((cClass)this[pCounter]))
					{
						return pCounter;
					}
				}
			}
			return -1;
		}
	}

	public class cClassRef
	{
		private string pvClassName;
		private cClass pvClass;

		/// <summary>
		/// Only valid while attached: it unsubscribes, keeps the class's current name and drops the
		/// object, leaving a name-only reference.
		/// </summary>
		public void Detach()
		{
			pvClass.OnNameChange -= new PCClassNameChangeEventHandler(pmTargetNameChange);
			pvClassName = pvClass.Name;
			pvClass = null;
		}

		public void Attach(cClass vClass)
		{
			// Binds only when the names match after trimming and lower-casing; a reference that is
			// already attached stays on its current class.
			if (vClass.Name.Trim().ToLower() == pvClassName.Trim().ToLower())
			{
				if (pvClass == null)
				{
					pvClass = vClass;
					pvClass.OnNameChange += pmTargetNameChange;
					pvClassName = vClass.Name;
				}
				else if (pvClass == vClass)
				{
					return;
				}
				else if (vClass.Name.Trim().ToLower() == pvClassName.Trim().ToLower() && vClass != pvClass)
				{
					return;
				}
			}
		}

		public bool IsReferenceTo(cClass vClass)
		{
			// Goes through CreateReference, so testing a class can replace that class's cached
			// reference.
			if (vClass.CreateReference().Name.Trim().ToLower() == Name.Trim().ToLower())
				return true;
			return false;
		}

		public bool IsReferenceTo(cClassRef vClassRef)
		{
			if (vClassRef.Name.Trim().ToLower() == Name.Trim().ToLower())
				return true;
			return false;
		}

		public cClassRef(string vClassName)
		{
			pvClassName = vClassName;
		}

		public cClassRef(cClass vClass)
		{
			pvClass = vClass;
			pvClass.OnNameChange += pmTargetNameChange;
			pvClassName = pvClass.Name;
		}

		public cClass Obj => pvClass;

		public static implicit operator cClass(cClassRef cPCR)
		{
			return cPCR.Obj;
		}

		public static implicit operator cClassRef(cClass cPC)
		{
			return cPC.CreateReference();
		}

		public string Name
		{
			get
			{
				// The stored name wins; since pmTargetNameChange keeps it current, a reference
				// made from a class named "Warrior" reports "Knight" once that class is renamed.
				if (pvClassName != null && pvClassName != "")
					return pvClassName;
				else if (pvClass != null)
					return pvClass.Name;
				else
					return "";
			}
		}

		private void pmTargetNameChange(cClass vClass)
		{
			pvClassName = vClass.Name;
		}
	}



}
