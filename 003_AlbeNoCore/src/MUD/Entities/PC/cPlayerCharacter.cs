/*
 * Defines a player character whose attributes, race, class and dice rolls come from the character
 * base, and which adds a password, a cached name-based reference, XML save and load, and a list of
 * affects. A single cPlayerCharacterRef is cached per character and rebuilt only when its name no
 * longer matches. SetName raises OnNameChange so that attached references can follow a rename.
 * ApplyAffect admits only exact cCharacterAttributeAffect instances. For those marked
 * ApplyAndDispose, it rewrites the stored mod and base values at once. WriteToFile and
 * ReadFromFile use the same element layout, so a saved character can be loaded back into a fresh
 * instance.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using AlbeNo.Core.MUD.Entities.Common;
using AlbeNo.Core.MUD.Interaction.Affects.Types;
using AlbeNo.Core.MUD.Interaction.Affects.Types.Character;
using static AlbeNo.Core.MUD.Math.Randomization;

namespace AlbeNo.Core.MUD.Entities.PC
{
	public class cPlayerCharacter : cCharacterBase, ICharacter, IAffectableObject
	{
	    /// <summary>
	    /// Backing delegate for OnNameChange. The accessors are MethodImplOptions.Synchronized, so
	    /// subscribing and unsubscribing lock on this instance, while SetName invokes the delegate
	    /// without that lock.
	    /// </summary>
	    private PCNameChangeEventHandler OnNameChangeEvent;
        public event PCNameChangeEventHandler OnNameChange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnNameChangeEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnNameChangeEvent -= value; }
        }

	    /// <summary>
	    /// Kept as given; WriteToFile writes it as the text of the Password element and
	    /// ReadFromFile reads it back.
	    /// </summary>
	    private string pPassword;

		/// <summary>
		/// Cache for CreateReference. Because the reference subscribes to OnNameChange, it keeps
		/// matching after SetName and is reused.
		/// </summary>
		private cPlayerCharacterRef pvMyRef = null;

        /// <summary>
        /// Writes pName, then raises OnNameChange, so existing references take the new name.
        /// </summary>
        public void SetName(string vName)
        {
            this.pName = vName;
            if (OnNameChangeEvent != null)
                OnNameChangeEvent(this);
        }

	    public cPlayerCharacterRef CreateReference()
		{
			// Names are compared trimmed and lower-cased, so "Bob " and "bob" reuse the cache.
			// After ReadFromFile writes pName directly, no event fires, the cached name differs,
			// and a new reference is built here.
			if(pvMyRef == null || pvMyRef.Name.Trim().ToLower() != this.Name.Trim().ToLower())
			{
				pvMyRef = new cPlayerCharacterRef(this);
			}

			return pvMyRef;
		}

		public string Password
		{
		    get { return pPassword; }
		    set { pPassword = value; }
		}

		/// <summary>
		/// Hides the base property. It returns the race only when its runtime type is exactly
		/// cRace; a subclass or no race gives null.
		/// </summary>
		public new cRace Race
		{
			get
			{
                if (base.Race != null && base.Race.GetType() == typeof(cRace)) return (cRace)base.Race;
                return null;
			}

			set { base.Race = value; }
		}

        /// <summary>
        /// Same rule as Race: only an exact cClass is returned, otherwise null.
        /// </summary>
        public new cClass Class
		{
			get
			{
                if (base.Class != null && base.Class.GetType() == typeof(cClass)) return (cClass)base.Class;
			    return null;
			}

			set { base.Class = value; }
		}

		/// <summary>
		/// pAffects must be non-null before UpdateAffects, GetAttributeAffects or ApplyAffect
		/// enumerate or add to it.
		/// </summary>
		public cPlayerCharacter()
        {
            pAffects = new ArrayList();
        }

        #region "Interface implementation for CPlayerCharacter" 

        /// <summary>
        /// Returns the reference's Obj, which is null for a reference built from a name alone or
        /// one that has been detached.
        /// </summary>
        public static implicit operator cPlayerCharacter(cPlayerCharacterRef cPRR)
		{
			return cPRR.Obj;
		}

		/// <summary>
		/// Goes through CreateReference, so repeated conversions of one character give the same
		/// cached reference object.
		/// </summary>
		public static implicit operator cPlayerCharacterRef(cPlayerCharacter cPR)
		{
			return cPR.CreateReference();
		}

		#region "ICharacter Access Support Implementation"

		/// <summary>
		/// Reads pName directly, not the reference's stored name.
		/// </summary>
		string ICharacter.Name { get { return pName; } }

		int ICharacter.baseStr { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Str); } }
		int ICharacter.baseInt { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Int); } }
		int ICharacter.baseWis { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Wis); } }
		int ICharacter.baseDex { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Dex); } }
		int ICharacter.baseCon { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Con); } }
		int ICharacter.baseCha { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Cha); } }
		int ICharacter.baseLck { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Lck); } }
		/// <summary>
		/// Gender is held as an integer attribute and cast to eGender on the way out.
		/// </summary>
		eGender ICharacter.baseGender { get { return (eGender)GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Gender); } }
		int ICharacter.baseMaxHP { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxHP); } }
		int ICharacter.baseMaxMP { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxMP); } }
		int ICharacter.baseMaxMV { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxMV); } }
		int ICharacter.baseCurHP { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurHP); } }
		int ICharacter.baseCurMP { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurMP); } }
		int ICharacter.baseCurMV { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurMV); } }
		int ICharacter.baseAlignment { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Alignment); } }
		int ICharacter.baseCurAge { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurAge); } }
		int ICharacter.baseMaxAge { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxAge); } }
		int ICharacter.baseHeight { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Height); } }
		int ICharacter.baseWeight { get { return GetBaseAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Weight); } }					//'--- Adjusted stats
		int ICharacter.modStr { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Str); } }
		int ICharacter.modInt { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Int); } }
		int ICharacter.modWis { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Wis); } }
		int ICharacter.modDex { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Dex); } }
		int ICharacter.modCon { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Con); } }
		int ICharacter.modCha { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Cha); } }
		int ICharacter.modLck { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Lck); } }
		eGender ICharacter.modGender { get { return (eGender)GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Gender); } }
		int ICharacter.modMaxHP { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxHP); } }
		int ICharacter.modMaxMP { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxMP); } }
		int ICharacter.modMaxMV { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxMV); } }
		int ICharacter.modCurHP { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurHP); } }
		int ICharacter.modCurMP { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurMP); } }
		int ICharacter.modCurMV { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurMV); } }
		int ICharacter.modAlignment { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Alignment); } }
		int ICharacter.modCurAge { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.CurAge); } }
		int ICharacter.modMaxAge { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.MaxAge); } }
		int ICharacter.modHeight { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Height); } }
		int ICharacter.modWeight { get { return GetModAttr(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes.Weight); } }
		ICharacterClass ICharacter.Class { get { return pClass; } }						// The class that this character is currently
		ICharacterRace ICharacter.Race { get { return pRace; } }							// The race that this character is
		/// <summary>
		/// Writes the name, password, race and class by name, the dice of the base rolls and the
		/// base and modified value of every attribute as XML.
		/// </summary>
		void ICharacter.WriteToFile(FileStream vFP)
		{
			// The writer wraps the caller's stream and is only flushed, never closed, so the
			// stream stays open and owned by the caller.
			XmlTextWriter vXW = new XmlTextWriter(vFP, System.Text.Encoding.UTF8);
			vXW.WriteStartElement("PlayerCharacter");
			vXW.WriteElementString("Name", pName);
			vXW.WriteElementString("Password", pPassword);
			// Uses the hiding Race and Class getters, so a race or class that is not exactly cRace
			// or cClass is not written; ReadFromFile treats each of these elements as optional.
			if (Race != null) vXW.WriteElementString("Race", Race.Name);
			if (Class != null) vXW.WriteElementString("Class", Class.Name);
			if (pBaseHitRoll != null) vXW.WriteElementString("HitRoll", pBaseHitRoll.ToString());
			if (pBaseDamRoll != null) vXW.WriteElementString("DamRoll", pBaseDamRoll.ToString());
			// One Attr element per enum member, in enum order, each holding both the base and mod
			// value.
			foreach (eAffectableAttributes vAttr in Enum.GetValues(typeof(eAffectableAttributes)))
			{
				vXW.WriteStartElement("Attr");
				vXW.WriteAttributeString("Name", vAttr.ToString());
				vXW.WriteAttributeString("Base", GetBaseAttr(vAttr).ToString());
				vXW.WriteAttributeString("Mod", GetModAttr(vAttr).ToString());
				vXW.WriteEndElement();
			}
			vXW.WriteEndElement();
			vXW.Flush();
		}

		void ICharacter.WriteToFile(string vFileName)
		{
			// FileMode.Create replaces any existing file. The using block closes the file after
			// the stream overload has flushed.
			using (FileStream vFP = new FileStream(vFileName, FileMode.Create)) ((ICharacter)this).WriteToFile(vFP);
		}

		/// <summary>
		/// Reads what WriteToFile wrote. The race is looked up among DefaultRaces and set without
		/// applying it again, as the stored values already hold it; the class is a new cClass of
		/// the stored name.
		/// </summary>
		void ICharacter.ReadFromFile(FileStream vFP)
		{
			XmlDocument vDoc = new XmlDocument();
			vDoc.Load(vFP);
			XmlElement vRoot = vDoc.DocumentElement;
			// A missing Name or Password element makes the indexer return null, and the InnerText
			// access throws. Name is assigned without raising OnNameChange.
			pName = vRoot["Name"].InnerText;
			pPassword = vRoot["Password"].InnerText;
			if (vRoot["Race"] != null) Race = DefaultRaces.AllDefaultRaces.GetMatchTo(new cRaceRef(vRoot["Race"].InnerText));
			// The Class getter returns the object just set, because its runtime type is exactly
			// cClass.
			if (vRoot["Class"] != null) { Class = new cClass(); Class.Name = vRoot["Class"].InnerText; }
			// Each roll starts zeroed and is then filled from the text that cDiceRoll.ToString
			// wrote.
			if (vRoot["HitRoll"] != null) { pBaseHitRoll = new cDiceRoll(0, 0, 0); pBaseHitRoll.FromString(vRoot["HitRoll"].InnerText); }
			if (vRoot["DamRoll"] != null) { pBaseDamRoll = new cDiceRoll(0, 0, 0); pBaseDamRoll.FromString(vRoot["DamRoll"].InnerText); }
			foreach (XmlElement vAttrEl in vRoot.GetElementsByTagName("Attr"))
			{
				// An unknown Name makes Enum.Parse throw. Base is optional, but a missing Mod
				// leaves int.Parse without a number, and it throws.
				eAffectableAttributes vAttr = (eAffectableAttributes)Enum.Parse(typeof(eAffectableAttributes), vAttrEl.GetAttribute("Name"));
				if (vAttrEl.HasAttribute("Base")) SetBaseAttr(vAttr, int.Parse(vAttrEl.GetAttribute("Base")));
				SetModAttr(vAttr, int.Parse(vAttrEl.GetAttribute("Mod")));
			}
		}

		void ICharacter.ReadFromFile(string vFileName)
		{
			// FileMode.Open throws if the file does not exist.
			using (FileStream vFP = new FileStream(vFileName, FileMode.Open)) ((ICharacter)this).ReadFromFile(vFP);
		}

		#endregion

		#region "IAffectable implementation"

		public void UpdateAffects()
		{
			// Updates every affect in list order, including ApplyAndDispose affects that
			// ApplyAffect has already enacted, since they stay in the list.
			foreach (IAffect vAff in pAffects) vAff.Update();
		}

		void IAffectableObject.UpdateAffects(TimeSpan ElapsedTime)
		{
			foreach (IAffect vAff in pAffects) vAff.Update(ElapsedTime);
		}

		public bool IsAffectApplicable(IAffect Aff)
		{
			// The check is on the exact type, so a subclass of cCharacterAttributeAffect is
			// rejected.
			if (Aff.GetType() == typeof(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.cCharacterAttributeAffect)) return true;
			return false;
		}

	    public ArrayList GetAttributeAffects(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectableAttributes vAttr)
		{
			ArrayList vAffList = new ArrayList();
			// Each entry is cast to cCharacterAttributeAffect. This holds for everything added
			// through ApplyAffect. The method returns a new list, which is empty when no affect
			// targets vAttr.
			foreach (AlbeNo.Core.MUD.Interaction.Affects.Types.Character.cCharacterAttributeAffect Aff in pAffects)
			{
				if (Aff.AffectedAttribute == vAttr) vAffList.Add(Aff);
			}
			return vAffList;
		}

	    public void ApplyAffect(IAffect ivAff)
		{
			if (this.IsAffectApplicable(ivAff))
			{
				// The affect is recorded whatever its permanence. Only ApplyAndDispose changes the
				// stored values here.
				pAffects.Add(ivAff);

                if (ivAff.GetType() == typeof(AlbeNo.Core.MUD.Interaction.Affects.Types.Character.cCharacterAttributeAffect))
                {
                    AlbeNo.Core.MUD.Interaction.Affects.Types.Character.cCharacterAttributeAffect vAff = (AlbeNo.Core.MUD.Interaction.Affects.Types.Character.cCharacterAttributeAffect)ivAff;
                    if (vAff.Permenance == AlbeNo.Core.MUD.Interaction.Affects.Types.Character.eAffectPermanence.ApplyAndDispose)
                    {
                        int iVal = 0;
                        int iRet = 0;

                        //'--- Handle Mod Attr
                        iVal = this.GetModAttr(vAff.AffectedAttribute);
                        // The affect is applied separately to the mod value and then to the base
                        // value. For example, an affect whose ApplyToValue adds 2 turns mod 12 and
                        // base 10 into 14 and 12.
                        iRet = (int)ivAff.ApplyToValue(iVal);
                        this.SetModAttr(vAff.AffectedAttribute, iRet);

                        //'--- Handle Base Attr
                        iVal = this.GetBaseAttr(vAff.AffectedAttribute);
                        iRet = (int)ivAff.ApplyToValue(iVal);
                        this.SetBaseAttr(vAff.AffectedAttribute, iRet);

                        // Marks the affect as already applied to the stored values.
                        ivAff.IsEnacted = true;
                    }
                }
			}
		}

		/// <summary>
		/// Returns the live list, so changes made by a caller alter this character's affects.
		/// </summary>
		public ArrayList AffectList { get { return pAffects; } }

		#endregion

		#endregion
	}
}
