/*
 * Holds the shared state of every character: name, race, class, and for each affectable attribute
 * a base value and a modified value kept in separate fields. Four protected switch methods map an
 * eAffectableAttributes member to the matching base or modified field, so subclasses can read or
 * write any attribute by key instead of naming its field. The accessors keep no other state and
 * never combine a base value with its modified value; how the two are used together is left to
 * callers. Gender is stored as eGender but passes through these methods as an int.
 */
using AlbeNo.Core.MUD.Interaction.Affects.Types.Character;
using static AlbeNo.Core.MUD.Math.Randomization;

namespace AlbeNo.Core.MUD.Entities.Common
{
	/// <summary>
	/// Abstract, so only subclasses such as cNonPlayerCharacter are created; they fill the
	/// protected fields directly or through the Set methods.
	/// </summary>
	public abstract class cCharacterBase
	{
		/// <summary>
		/// Exposed through the read-only Name property, so only subclasses can change it.
		/// </summary>
		protected string pName;

		protected ICharacterRace pRace;

		protected ICharacterClass pClass;

		/// <summary>
		/// Each attribute has a pMod and a pBase field; both are reached by the same
		/// eAffectableAttributes key, one through GetModAttr and SetModAttr, the other through
		/// GetBaseAttr and SetBaseAttr.
		/// </summary>
		protected int pModStr;
		protected int pBaseStr;

		protected int pModInt;
		protected int pBaseInt;

		protected int pModWis;
		protected int pBaseWis;

		protected int pModDex;
		protected int pBaseDex;

		protected int pModCon;
		protected int pBaseCon;

		protected int pModCha;
		protected int pBaseCha;

		protected int pModLck;
		protected int pBaseLck;

		/// <summary>
		///     The characters current hit points
		/// </summary>
		protected int pBaseCurHP;

		/// <summary>
		/// Modified counterpart of pBaseCurHP; both answer to the CurHP key.
		/// </summary>
		protected int pModCurHP;

		/// <summary>
		///     The character's current mana points
		/// </summary>
		protected int pBaseCurMP;

		protected int pModCurMP;

		/// <summary>
		///     How tired the character is
		/// </summary>
		protected int pBaseCurMV;

		protected int pModCurMV;

		/// <summary>
		///     The character's maximum hit points
		/// </summary>
		protected int pBaseMaxHP;

		/// <summary>
		/// The MaxHP pair answers to the MaxHP key and is separate from the CurHP pair, so writing
		/// one never changes the other.
		/// </summary>
		protected int pModMaxHP;

		/// <summary>
		///     The character's maximum mana points
		/// </summary>
		protected int pBaseMaxMP;

		protected int pModMaxMP;

		/// <summary>
		///     The maximum movement points for the character
		/// </summary>
		protected int pBaseMaxMV;

		protected int pModMaxMV;

		/// <summary>
		///     Melee roll quality
		/// </summary>
		protected cDiceRoll pBaseHitRoll;
		/// <summary>
		///     Damage roll quality
		/// </summary>
		protected cDiceRoll pBaseDamRoll;

		/// <summary>
		///     BaseValue for the characters base roll
		/// </summary>
		protected int pBaseHitRollPlus;

		/// <summary>
		///     BaseValue of the characters damage roll
		/// </summary>
		protected int pBaseDamRollPlus;

		/// <summary>
		///     Modifier value for the characters base roll
		/// </summary>
		protected int pModHitRollPlus;

		/// <summary>
		///     Modifier value of the characters damage roll
		/// </summary>
		protected int pModDamRollPlus;

		/// <summary>
		///     The characters modified alignment
		/// </summary>
		protected int pModAlignment;

		/// <summary>
		///     The characters base alignment
		/// </summary>
		protected int pBaseAlignment;

		/// <summary>
		/// Gender is an enum pair; the accessors cast it to and from int, and casting an int to an
		/// enum always succeeds, so any int passed with the Gender key is stored even if it names
		/// no eGender member.
		/// </summary>
		protected eGender pModGender;
		protected eGender pBaseGender;

		/// <summary>
		///     The characters current age in years
		/// </summary>
		protected int pModCurAge;

		protected int pBaseCurAge;

		/// <summary>
		///     The characters maximum age in years
		/// </summary>
		protected int pModMaxAge;

		protected int pBaseMaxAge;

		/// <summary>
		///     The characters modified height in ~cm
		/// </summary>
		protected int pModHeight;

		protected int pBaseHeight;

		/// <summary>
		///     The characters modified weight in ~kg
		/// </summary>
		protected int pModWeight;

		protected int pBaseWeight;

		/// <summary>
		///     The characters modified consciouness
		/// </summary>
		protected int pModConsciousness;

		protected int pBaseConsciousness;

		/// <summary>
		///     The characters modified delerium level
		/// </summary>
		protected int pModDelerium;

		protected int pBaseDelerium;

		/// <summary>
		///     The characters modified hunger level
		/// </summary>
		protected int pModHunger;

		protected int pBaseHunger;

		/// <summary>
		///     The characters modified thirst level
		/// </summary>
		protected int pModThirst;

		protected int pBaseThirst;

		/// <summary>
		/// Untyped list; the Affects property returns this same list object, so changes made
		/// through it change the character's affects.
		/// </summary>
		protected System.Collections.ArrayList pAffects;
		public string Name => pName;

		/// <summary>
		/// Race and Class can be replaced by any caller at any time; these setters do not check one
		/// against the other.
		/// </summary>
		public ICharacterRace Race
		{
			get { return pRace; }
			set { pRace = value;}
		}
		public ICharacterClass Class
		{
			get { return pClass; }
			set { pClass = value;}
		}

		public System.Collections.ArrayList Affects => pAffects;

		/// <summary>
		/// Returns the modified value for the given key. A key without a case yields 0, so a zero
		/// result does not tell an unmapped key from an attribute whose value is zero.
		/// </summary>
		protected int GetModAttr(eAffectableAttributes Att)
		{
			switch (Att)
			{
				case eAffectableAttributes.Str:
					return pModStr;
				case eAffectableAttributes.Int:
					return pModInt;
				case eAffectableAttributes.Wis:
					return pModWis;
				case eAffectableAttributes.Dex:
					return pModDex;
				case eAffectableAttributes.Con:
					return pModCon;
				case eAffectableAttributes.Cha:
					return pModCha;
				case eAffectableAttributes.Lck:
					return pModLck;
				case eAffectableAttributes.CurHP:
					return pModCurHP;
				case eAffectableAttributes.MaxHP:
					return pModMaxHP;
				case eAffectableAttributes.CurMP:
					return pModCurMP;
				case eAffectableAttributes.MaxMP:
					return pModMaxMP;
				case eAffectableAttributes.CurMV:
					return pModCurMV;
				case eAffectableAttributes.MaxMV:
					return pModMaxMV;
				case eAffectableAttributes.Alignment:
					return pModAlignment;
				// Only the flat plus values have keys; the cDiceRoll fields pBaseHitRoll and
				// pBaseDamRoll have no case in any of the four accessors.
				case eAffectableAttributes.DamRollPlus:
					return pModDamRollPlus;
				case eAffectableAttributes.HitRollPlus:
					return pModHitRollPlus;
				case eAffectableAttributes.CurAge:
					return pModCurAge;
				case eAffectableAttributes.MaxAge:
					return pModMaxAge;
				case eAffectableAttributes.Gender:
					// The cast gives the enum's underlying integer so gender fits the int-based
					// accessor.
					return (int) pModGender;
				case eAffectableAttributes.Consciousness:
					return pModConsciousness;
				case eAffectableAttributes.Delerium:
					return pModDelerium;
				case eAffectableAttributes.Hunger:
					return pModHunger;
				case eAffectableAttributes.Thirst:
					return pModThirst;
				case eAffectableAttributes.Height:
					return pModHeight;
				case eAffectableAttributes.Weight:
					return pModWeight;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Mirrors GetModAttr for the base fields, with the same key-to-field mapping and the same
		/// 0 for unmatched keys; for example, the MaxHP key returns pBaseMaxHP, not pModMaxHP.
		/// </summary>
		protected int GetBaseAttr(eAffectableAttributes Att)
		{
			switch (Att)
			{
				case eAffectableAttributes.Str:
					return pBaseStr;
				case eAffectableAttributes.Int:
					return pBaseInt;
				case eAffectableAttributes.Wis:
					return pBaseWis;
				case eAffectableAttributes.Dex:
					return pBaseDex;
				case eAffectableAttributes.Con:
					return pBaseCon;
				case eAffectableAttributes.Cha:
					return pBaseCha;
				case eAffectableAttributes.Lck:
					return pBaseLck;
				case eAffectableAttributes.CurHP:
					return pBaseCurHP;
				case eAffectableAttributes.MaxHP:
					return pBaseMaxHP;
				case eAffectableAttributes.CurMP:
					return pBaseCurMP;
				case eAffectableAttributes.MaxMP:
					return pBaseMaxMP;
				case eAffectableAttributes.CurMV:
					return pBaseCurMV;
				case eAffectableAttributes.MaxMV:
					return pBaseMaxMV;
				case eAffectableAttributes.Alignment:
					return pBaseAlignment;
				case eAffectableAttributes.DamRollPlus:
					return pBaseDamRollPlus;
				case eAffectableAttributes.HitRollPlus:
					return pBaseHitRollPlus;
				case eAffectableAttributes.CurAge:
					return pBaseCurAge;
				case eAffectableAttributes.MaxAge:
					return pBaseMaxAge;
				case eAffectableAttributes.Gender:
					return (int) pBaseGender;
				case eAffectableAttributes.Consciousness:
					return pBaseConsciousness;
				case eAffectableAttributes.Delerium:
					return pBaseDelerium;
				case eAffectableAttributes.Hunger:
					return pBaseHunger;
				case eAffectableAttributes.Thirst:
					return pBaseThirst;
				case eAffectableAttributes.Height:
					return pBaseHeight;
				case eAffectableAttributes.Weight:
					return pBaseWeight;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Writes val into the modified field for the key. A key without a case falls out of the
		/// switch with no effect and no error, so a wrong key is silently ignored.
		/// </summary>
		protected void SetModAttr(eAffectableAttributes Att, int val)
		{
			switch (Att)
			{
				case eAffectableAttributes.Str:
					pModStr = val;
					break;
				case eAffectableAttributes.Int:
					pModInt = val;
					break;
				case eAffectableAttributes.Wis:
					pModWis = val;
					break;
				case eAffectableAttributes.Dex:
					pModDex = val;
					break;
				case eAffectableAttributes.Con:
					pModCon = val;
					break;
				case eAffectableAttributes.Cha:
					pModCha = val;
					break;
				case eAffectableAttributes.Lck:
					pModLck = val;
					break;
				case eAffectableAttributes.CurHP:
					pModCurHP = val;
					break;
				case eAffectableAttributes.MaxHP:
					pModMaxHP = val;
					break;
				case eAffectableAttributes.CurMP:
					pModCurMP = val;
					break;
				case eAffectableAttributes.MaxMP:
					pModMaxMP = val;
					break;
				case eAffectableAttributes.CurMV:
					pModCurMV = val;
					break;
				case eAffectableAttributes.MaxMV:
					pModMaxMV = val;
					break;
				case eAffectableAttributes.Alignment:
					pModAlignment = val;
					break;
				case eAffectableAttributes.DamRollPlus:
					pModDamRollPlus = val;
					break;
				case eAffectableAttributes.HitRollPlus:
					pModHitRollPlus = val;
					break;
				case eAffectableAttributes.CurAge:
					pModCurAge = val;
					break;
				case eAffectableAttributes.MaxAge:
					pModMaxAge = val;
					break;
				case eAffectableAttributes.Gender:
					// Any int is accepted here and stored as an eGender value.
					pModGender = (eGender) val;
					break;
				case eAffectableAttributes.Consciousness:
					pModConsciousness = val;
					break;
				case eAffectableAttributes.Delerium:
					pModDelerium = val;
					break;
				case eAffectableAttributes.Hunger:
					pModHunger = val;
					break;
				case eAffectableAttributes.Thirst:
					pModThirst = val;
					break;
				case eAffectableAttributes.Height:
					pModHeight = val;
					break;
				case eAffectableAttributes.Weight:
					pModWeight = val;
					break;
			}
		}

		/// <summary>
		/// Base counterpart of SetModAttr; it touches only the base field, so SetBaseAttr with Str
		/// and 14 sets pBaseStr to 14 while pModStr keeps its old value.
		/// </summary>
		protected void SetBaseAttr(eAffectableAttributes Att, int val)
		{
			switch (Att)
			{
				case eAffectableAttributes.Str:
					pBaseStr = val;
					break;
				case eAffectableAttributes.Int:
					pBaseInt = val;
					break;
				case eAffectableAttributes.Wis:
					pBaseWis = val;
					break;
				case eAffectableAttributes.Dex:
					pBaseDex = val;
					break;
				case eAffectableAttributes.Con:
					pBaseCon = val;
					break;
				case eAffectableAttributes.Cha:
					pBaseCha = val;
					break;
				case eAffectableAttributes.Lck:
					pBaseLck = val;
					break;
				case eAffectableAttributes.CurHP:
					pBaseCurHP = val;
					break;
				case eAffectableAttributes.MaxHP:
					pBaseMaxHP = val;
					break;
				case eAffectableAttributes.CurMP:
					pBaseCurMP = val;
					break;
				case eAffectableAttributes.MaxMP:
					pBaseMaxMP = val;
					break;
				case eAffectableAttributes.CurMV:
					pBaseCurMV = val;
					break;
				case eAffectableAttributes.MaxMV:
					pBaseMaxMV = val;
					break;
				case eAffectableAttributes.Alignment:
					pBaseAlignment = val;
					break;
				case eAffectableAttributes.DamRollPlus:
					pBaseDamRollPlus = val;
					break;
				case eAffectableAttributes.HitRollPlus:
					pBaseHitRollPlus = val;
					break;
				case eAffectableAttributes.CurAge:
					pBaseCurAge = val;
					break;
				case eAffectableAttributes.MaxAge:
					pBaseMaxAge = val;
					break;
				case eAffectableAttributes.Gender:
					pBaseGender = (eGender) val;
					break;
				case eAffectableAttributes.Consciousness:
					pBaseConsciousness = val;
					break;
				case eAffectableAttributes.Delerium:
					pBaseDelerium = val;
					break;
				case eAffectableAttributes.Hunger:
					pBaseHunger = val;
					break;
				case eAffectableAttributes.Thirst:
					pBaseThirst = val;
					break;
				case eAffectableAttributes.Height:
					pBaseHeight = val;
					break;
				case eAffectableAttributes.Weight:
					pBaseWeight = val;
					break;
			}
		}
	}
}
