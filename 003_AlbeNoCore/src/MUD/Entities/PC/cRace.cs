/*
 * Describes one race and moves it onto and off a player character. IsValidForChar checks the
 * character's base stats against the inclusive min and max bounds. ApplyToChar then records the
 * race on the character and adds permanent affects tagged "Race:" plus the name: modifiers are
 * added, and age, height and weight are assigned from dice rolls. RemoveFromChar subtracts the
 * same modifiers, zeroes age, height and weight, and clears the race. The Name setter raises
 * OnNameChange, which cRaceRef instances listen to so their stored name stays in step.
 */
using System;

using AlbeNo.Core.MUD.Entities.Common;
using AlbeNo.Core.MUD.Interaction.Affects.Types.Character;
using static AlbeNo.Core.MUD.Math.Randomization;

namespace AlbeNo.Core.MUD.Entities.PC
{
	public class cRace : ICharacterRace
    {
		#region Events
		/// <summary>
		/// Raised after the new name is stored. cRaceRef subscribes in its constructor and in
		/// Attach.
		/// </summary>
		public event PCRaceNameChangeEventHandler OnNameChange;
		#endregion

		#region Properties
		/// <summary>
		/// The reference handed out by CreateReference, kept so that repeated calls return the same
		/// object.
		/// </summary>
		private cRaceRef pvMyRef = null;
		private string pvName;
		public string Name 
                                      { 
			get 
                                                  { 
				return pvName; 
                                } 
			// The name is stored before the event fires, so handlers that read Name get the new
			// value. The null check skips raising when nobody has subscribed.
			set 
                                                  { 
				pvName = value; 
				if (OnNameChange != null)
								OnNameChange(this);	
                                } 
                        } 

        public string CreationDescription;
		/// <summary>
		/// Inclusive lower bounds, compared by IsValidForChar against base stats, which do not
		/// include race modifiers.
		/// </summary>
		public int minStr;
		public int minInt;
		public int minWis;
		public int minDex;
		public int minCon;
		public int minCha;
		public int minLck;

		/// <summary>
		/// Inclusive upper bounds, used by IsValidForChar in the same way as the minimums.
		/// </summary>
		public int maxStr;
		public int maxInt;
		public int maxWis;
		public int maxDex;
		public int maxCon;
		public int maxCha;
		public int maxLck;

		/// <summary>
		/// Added to the character's stats by ApplyToChar and subtracted by RemoveFromChar.
		/// </summary>
		public int modStr;
		public int modInt;
		public int modWis;
		public int modDex;
		public int modCon;
		public int modCha;
		public int modLck;

		public cDiceRoll StartAge;
		public cDiceRoll MaxAge;

		public cDiceRoll MaleHeight;
		public cDiceRoll FemaleHeight;
		public cDiceRoll MaleWeight;
		public cDiceRoll FemaleWeight;

		/// <summary>
		/// Off by default. DefaultRaces turns it on, and the creation-visibility filters in
		/// DefaultRaces and cRaceList read it.
		/// </summary>
		public bool VisibleAtCreation = false;
		#endregion

		#region Methods

		/// <summary>
		/// Passes only if all seven base stats lie within their bounds; a single stat outside its
		/// range fails the check. For example, a Human with base Str 7 fails, while one with Str 18
		/// passes.
		/// </summary>
		public bool IsValidForChar(cPlayerCharacter Ch)
		{
			ICharacter baseChar = Ch;
			if
			(
				baseChar.baseStr >= minStr && baseChar.baseStr <= maxStr && 
				baseChar.baseInt >= minInt && baseChar.baseInt <= maxInt && 
				baseChar.baseWis >= minWis && baseChar.baseWis <= maxWis && 
				baseChar.baseDex >= minDex && baseChar.baseDex <= maxDex && 
				baseChar.baseCon >= minCon && baseChar.baseCon <= maxCon && 
				baseChar.baseCha >= minCha && baseChar.baseCha <= maxCha && 
				baseChar.baseLck >= minLck && baseChar.baseLck <= maxLck 
			)
				return true;
			else
				return false;

        }
		#endregion

		#region Reference Management Methods
		/// <summary>
		/// Builds a new reference on the first call, or when the cached reference's name no longer
		/// matches Name, ignoring case and surrounding spaces. Otherwise it returns the cached one.
		/// </summary>
		public cRaceRef CreateReference()
		{
			if(pvMyRef == null || pvMyRef.Name.Trim().ToLower() != Name.Trim().ToLower())
				pvMyRef = new cRaceRef(this);
			return pvMyRef;
		}

		/// <summary>
		/// Lets a cRace be given wherever a cRaceRef is expected, by going through CreateReference.
		/// </summary>
		public static implicit operator cRaceRef(cRace cPR)
		{
			return cPR.CreateReference();
		}
		#endregion

		#region Computed Properties

		/// <summary>
		/// Takes half of MaxAge.RollPlus and truncates toward zero; if RollPlus gives 130, this
		/// returns 65.
		/// </summary>
		public int MiddleAge
		{
			get
			{
				return (int)(0.5f * MaxAge.RollPlus);
			}
		}

		/// <summary>
		/// 2.0f / 3 is float division, so the fraction does not truncate to 0. With RollPlus at 130
		/// this gives (int)86.67, which is 86.
		/// </summary>
		public int OldAge
		{
			get
			{
				return (int)((2.0f / 3) * MaxAge.RollPlus);
			}
		}

		public int VenerableAge
		{
			get
			{
				return (int)(MaxAge.RollPlus);

			}
		}
		#endregion

		#region Character Application Methods

		/// <summary>
		/// Does nothing unless the character fits the bounds and has no race yet, so applying a
		/// second race requires RemoveFromChar first. The modifiers are added, while age, height
		/// and weight are overwritten with fresh rolls.
		/// </summary>
		public void ApplyToChar(cPlayerCharacter Ch)
		{
			ICharacter baseChar = Ch;
			
					// The tag is built from the name at call time. RemoveFromChar builds its own
					// tag the same way, so renaming the race between the two calls gives different
					// tags.
					string sourceId = "Race:" + Name;
				
				
					if ( IsValidForChar(Ch) && Ch.Race == null )
						{
							eAffectOperands opA = eAffectOperands.Add;
							eAffectOperands opS = eAffectOperands.AssignTo;

                            // The race is recorded before any affect is applied.
                            Ch.Race = this;
	                        
	                        
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Str, 
																				modStr,      false, opA);
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Int, 
																				modInt,      false, opA);
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Wis, 
																				modWis,      false, opA);
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Dex, 
																				modDex,      false, opA);
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Con, 
																				modCon,      false, opA);
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Cha, 
																				modCha,      false, opA);
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Lck, 
																				modLck,      false, opA);
							// Age is assigned, not added, from one roll of StartAge.
							cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.CurAge, 
																				StartAge.GenerateValue(), false, opS);
	                        

							// Gender picks which height and weight rolls are used.
							if(baseChar.baseGender == eGender.Male)
							{
								cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Height, MaleHeight.GenerateValue(), false, opS);
								cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Weight, MaleWeight.GenerateValue(), false, opS);
							}
							else if(baseChar.baseGender == eGender.Female)
							{
								cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Height, FemaleHeight.GenerateValue(), false, opS);
								cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Weight, FemaleWeight.GenerateValue(), false, opS);
							}
	                        else
	                        {
		                        
		                        // For a character neither male nor female, each of the four rolls
		                        // is made once and each pair is averaged with integer division.
		                        // For example, heights of 61 and 66 give 63.
		                        int heightVal = 0;
		                        int weightVal = 0;
		                        
		                        heightVal = ( FemaleHeight.GenerateValue() + MaleHeight.GenerateValue() ) / 2;
		                        weightVal = ( FemaleWeight.GenerateValue() + MaleWeight.GenerateValue() ) / 2 ;
		                        
		                        
		                        cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Height, heightVal, false, opS);
		                        cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Weight, weightVal, false, opS);
	                        
	                        }
						}
					else
						;
		}
		/// <summary>
		/// Acts only when Ch.Race is this exact object; a different cRace with the same name does
		/// not match. It subtracts the current modifiers, so any change to them after ApplyToChar
		/// leaves a difference. Age, height and weight are set to zero rather than restored to
		/// earlier values.
		/// </summary>
		public void RemoveFromChar(cPlayerCharacter Ch)
		{
			ICharacter baseChar = Ch;

			if(Ch.Race == this)
				{
					
					
					// Here opS means Subtract and opA means AssignTo, the reverse of the pairing
					// used in ApplyToChar, where opA was Add.
					eAffectOperands opS = eAffectOperands.Subtract;
					eAffectOperands opA = eAffectOperands.AssignTo;;

					string sourceId = "Race:" + Name;
					
					
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Str, 
																		modStr,      false, opS);
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Int, 
																		modInt,      false, opS);
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Wis, 
																		modWis,      false, opS);
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Dex, 
																		modDex,      false, opS);
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Con, 
																		modCon,      false, opS);
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Cha, 
																		modCha,      false, opS);
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Lck, 
																		modLck,      false, opS);

					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.CurAge, 
																		0,      false, opA);
					
					// reset height and weight to zero
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Height, 
										0, false, opA); //RESET height to zero
					
					cCharacterAttributeAffect.ApplyPermanentAffect(Ch, sourceId, eAffectableAttributes.Weight, 
										0, false, opA); //RESET weight to zero
					
					// Cleared last, so ApplyToChar can run again on this character.
					Ch.Race = null;
				}
			else
				;// didn't have the same race.
		}
		#endregion
		
		
    }
}
