/*
 * Names a race, holding either the live cRace or only its name. While linked, it listens for
 * OnNameChange so its stored name follows renames. Detach keeps the name and drops the object;
 * Attach relinks only to a race whose name matches. Comparisons use trimmed, lower-cased names.
 */
using System;

namespace AlbeNo.Core.MUD.Entities.PC
{

	public class cRaceRef
    {
		#region Detach, Attach
		/// <summary>
		/// The name is copied before the link is dropped, so Name still answers afterwards.
		/// </summary>
		public void Detach()
		{
			pvRaceName = pvRace.Name;
			pvRace.OnNameChange -= new PCRaceNameChangeEventHandler(this.pmTargetNameChange);
			pvRace = null;
		}

		/// <summary>
		/// Links only when the names match and the reference is currently detached. Otherwise it
		/// returns without change, including when a different race already holds the link.
		/// </summary>
		public void Attach(cRace vRace)
		{
			if(vRace.Name.Trim().ToLower() == pvRaceName.Trim().ToLower())
				if(pvRace == null)
				{
					pvRace = vRace;
					pvRace.OnNameChange += new PCRaceNameChangeEventHandler(this.pmTargetNameChange);
					pvRaceName = vRace.Name;
				}
				else if( pvRace == vRace )
					return;
				else if( vRace.Name.Trim().ToLower() == pvRaceName.Trim().ToLower() && vRace != pvRace)
					return; //Don't set two races to the same name!
				else
					;
		}
		#endregion

		#region Conversion to cRaceRef

		public static implicit operator cRaceRef(cRace cPR)
		{
			return cPR.CreateReference();
		}
		#endregion

		#region Constructors
		public cRaceRef(string vRaceName)
		{
			pvRaceName = vRaceName;
		}

		public cRaceRef(cRace vRace)
                        {
			pvRace = vRace;
			pvRace.OnNameChange += new PCRaceNameChangeEventHandler(this.pmTargetNameChange);
			pvRaceName = pvRace.Name;
		}
		#endregion

		#region Properties and Comparison
		public cRace Obj
		{
			get { return pvRace; }
		}

		public bool IsReferenceTo( cRace vRace )
		{
			if(vRace.CreateReference().Name.Trim().ToLower() == Name.Trim().ToLower())
				return true;
			else
				return false;
		}
		public bool IsReferenceTo( cRaceRef vRaceRef )
		{
			if(vRaceRef.Name.Trim().ToLower() == Name.Trim().ToLower())
				return true;
			else
				return false;
		}
		#endregion

		#region Member Variables

		private string pvRaceName;
		private cRace pvRace;
		/// <summary>
		/// Prefers the stored name. If that is null or empty it falls back to the linked race's
		/// name, and finally to an empty string.
		/// </summary>
		public string Name
		{
			get
			{
				if(pvRaceName != null && pvRaceName != "")
					return pvRaceName;
				else if(pvRace != null)
					return pvRace.Name;
				else
					return "";
			}
		}

		#endregion

		private void pmTargetNameChange(cRace vRace)
		{
			pvRaceName = vRace.Name;
		}

	}
}
