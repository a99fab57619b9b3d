/*
 * Defines the four built-in player races (Human, Dwarf, Elf, Gnome) as lazily built, shared cRace
 * objects. Each property fills its static field on first read and returns that same instance
 * afterwards, so every caller and every cRaceRef sees one object per race. AllDefaultRaces builds
 * a fresh list of references on each call, which forces all four races into existence.
 * RacesVisibleAtCreation filters that list by the VisibleAtCreation flag. Since the returned cRace
 * objects are mutable, a change made through one caller is seen by all later ones.
 */
using static AlbeNo.Core.MUD.Math.Randomization;

namespace AlbeNo.Core.MUD.Entities.PC
{
	public class DefaultRaces
    {
		/// <summary>
		/// Null until the matching property is first read, then holding the one shared instance
		/// that the property keeps returning.
		/// </summary>
		private static cRace pvHuman    = null;
		private static cRace pvDwarf    = null;
		private static cRace pvElf      = null;
		private static cRace pvGnome    = null;
		
		/// <summary>
		/// The list is new on every call, but its entries come from CreateReference, which reuses
		/// each race's cached cRaceRef, so two lists returned here can share the same reference
		/// objects. Order is Human, Dwarf, Elf, Gnome.
		/// </summary>
		public static cRaceList AllDefaultRaces
		{
			get
			{
				cRaceList validRaces = new cRaceList();
				
				validRaces.Add(DefaultRaces.Human.CreateReference());
                validRaces.Add(DefaultRaces.Dwarf.CreateReference());
                validRaces.Add(DefaultRaces.Elf.CreateReference());
                validRaces.Add(DefaultRaces.Gnome.CreateReference());
				
				return validRaces;
			}
		}
				
		/// <summary>
		/// Keeps only the references whose race has VisibleAtCreation set, in the same order. All
		/// four defaults set it to true, so this currently returns all four. It yields an empty
		/// list if none are visible.
		/// </summary>
		public static cRaceList RacesVisibleAtCreation
		{
			get
			{
				cRaceList allRaces = AllDefaultRaces;
				cRaceList visibleRaces = new cRaceList();
				
				foreach(cRaceRef raceRef in allRaces)
				{
					if(raceRef.Obj.VisibleAtCreation == true)
					{
						visibleRaces.Add(raceRef);
					}
				}
				
				return visibleRaces;
			}
		}

		/// <summary>
		/// The min and max values are the inclusive bounds that cRace.IsValidForChar checks, so a
		/// human needs every base stat from 8 to 18 and luck from 0 to 25. All modifiers are zero,
		/// so ApplyToChar leaves stats unchanged.
		/// </summary>
		public static cRace Human
		{
			get
			{
				if(pvHuman != null)
					return pvHuman;
				else
				{
					pvHuman = new cRace();
					pvHuman.VisibleAtCreation = true;

                                        pvHuman.Name = "Human";

                                        pvHuman.minStr = 8;
					pvHuman.minDex = 8;
					pvHuman.minCon = 8;
					pvHuman.minInt = 8;
					pvHuman.minWis = 8;
					pvHuman.minCha = 8;
					pvHuman.minLck = 0;

					pvHuman.maxStr = 18;
					pvHuman.maxDex = 18;
					pvHuman.maxCon = 18;
					pvHuman.maxInt = 18;
					pvHuman.maxWis = 18;
					pvHuman.maxCha = 18;
					pvHuman.maxLck = 25;
						
					pvHuman.modStr = 0;
					pvHuman.modDex = 0;
					pvHuman.modCon = 0;
					pvHuman.modInt = 0;
					pvHuman.modWis = 0;
					pvHuman.modCha = 0;
					pvHuman.modLck = 0;
						
					// These rolls are stored, not made here. StartAge and the height and weight
					// rolls are rolled in cRace.ApplyToChar, and MaxAge feeds cRace's age
					// properties.
					pvHuman.StartAge = new cDiceRoll(15,1,4);
					pvHuman.MaxAge   = new cDiceRoll(90,2,20);
						
					pvHuman.MaleHeight    = new cDiceRoll(60,2,10);
					pvHuman.FemaleHeight  = new cDiceRoll(59,2,10);
					pvHuman.MaleWeight    = new cDiceRoll(140,6,10);
					pvHuman.FemaleWeight  = new cDiceRoll(100,6,10);

					return pvHuman;
				}
			}
		}

		/// <summary>
		/// Dwarves need a base Con of at least 11 and cap Dex and Cha at 17, so a character with
		/// base Con 10 fails IsValidForChar. Applying the race adds 1 to Con and subtracts 1 from
		/// Cha.
		/// </summary>
		public static cRace Dwarf
		{
			get
			{
				if(pvDwarf != null)
					return pvDwarf;
				else
				{
					pvDwarf = new cRace();
					pvDwarf.VisibleAtCreation = true;
					
                                        pvDwarf.Name = "Dwarf";
					
					pvDwarf.minStr = 8;
					pvDwarf.minDex = 3;
					pvDwarf.minCon = 11;
					pvDwarf.minInt = 3;
					pvDwarf.minWis = 3;
					pvDwarf.minCha = 3;
					pvDwarf.minLck = 0;

					pvDwarf.maxStr = 18;
					pvDwarf.maxDex = 17;
					pvDwarf.maxCon = 18;
					pvDwarf.maxInt = 18;
					pvDwarf.maxWis = 18;
					pvDwarf.maxCha = 17;
					pvDwarf.maxLck = 25;
						
					pvDwarf.modStr =  0;
					pvDwarf.modDex =  0;
					pvDwarf.modCon =  1;
					pvDwarf.modInt =  0;
					pvDwarf.modWis =  0;
					pvDwarf.modCha = -1;
					pvDwarf.modLck =  0;
						
					pvDwarf.StartAge = new cDiceRoll(40,5,6);
					pvDwarf.MaxAge   = new cDiceRoll(250,2,100);
						
					pvDwarf.MaleHeight    = new cDiceRoll(43,1,10);
					pvDwarf.FemaleHeight  = new cDiceRoll(41,1,10);
					pvDwarf.MaleWeight    = new cDiceRoll(130,4,10);
					pvDwarf.FemaleWeight  = new cDiceRoll(105,4,10);
					

					return pvDwarf;
				}
			}
		}
			
		/// <summary>
		/// Elves need Int and Cha of at least 8 and Dex of at least 6. Applying the race adds 1 to
		/// Dex and subtracts 1 from Con.
		/// </summary>
		public static cRace Elf
		{
			get
			{
				if(pvElf != null)
					return pvElf;
				else
				{
					pvElf = new cRace();
					pvElf.VisibleAtCreation = true;

					pvElf.Name = "Elf";
						

					pvElf.minStr = 3;
					pvElf.minDex = 6;
					pvElf.minCon = 7;
					pvElf.minInt = 8;
					pvElf.minWis = 3;
					pvElf.minCha = 8;
					pvElf.minLck = 0;

					pvElf.maxStr = 18;
					pvElf.maxDex = 18;
					pvElf.maxCon = 18;
					pvElf.maxInt = 18;
					pvElf.maxWis = 18;
					pvElf.maxCha = 18;
					pvElf.maxLck = 25;
						
					pvElf.modStr =  0;
					pvElf.modDex =  1;
					pvElf.modCon = -1;
					pvElf.modInt =  0;
					pvElf.modWis =  0;
					pvElf.modCha =  0;
					pvElf.modLck =  0;
						
					pvElf.StartAge = new cDiceRoll(100,5,6);
					pvElf.MaxAge   = new cDiceRoll(350,4,100);
						
					pvElf.MaleHeight    = new cDiceRoll(55,1,10);
					pvElf.FemaleHeight  = new cDiceRoll(50,1,10);
					pvElf.MaleWeight    = new cDiceRoll(90,3,10);
					pvElf.FemaleWeight  = new cDiceRoll(70,3,10);

					return pvElf;
				}
			}
		}

		/// <summary>
		/// Gnomes gain 1 Int and lose 1 Wis on apply. Their age, height and weight rolls use
		/// exactly the same numbers as the Dwarf's.
		/// </summary>
		public static cRace Gnome
		{
			get
			{
				if(pvGnome != null)
					return pvGnome;
				else
				{
					pvGnome = new cRace();
					pvGnome.VisibleAtCreation = true;

                    pvGnome.Name = "Gnome";
						

                    pvGnome.minStr = 6;
					pvGnome.minDex = 3;
					pvGnome.minCon = 8;
					pvGnome.minInt = 6;
					pvGnome.minWis = 3;
					pvGnome.minCha = 3;
					pvGnome.minLck = 0;

                    pvGnome.maxStr = 18;
                    pvGnome.maxDex = 18;
                    pvGnome.maxCon = 18;
                    pvGnome.maxInt = 18;
                    pvGnome.maxWis = 18;
                    pvGnome.maxCha = 18;
                    pvGnome.maxLck = 25;
						
                    pvGnome.modStr = 0;
                    pvGnome.modDex = 0;
                    pvGnome.modCon = 0;
                    pvGnome.modInt = 1;
                    pvGnome.modWis = -1;
                    pvGnome.modCha = 0;
                    pvGnome.modLck = 0;
						
                    pvGnome.StartAge = new cDiceRoll(40, 5, 6);
                    pvGnome.MaxAge = new cDiceRoll(250, 2, 100);
						
                    pvGnome.MaleHeight = new cDiceRoll(43, 1, 10);
                    pvGnome.FemaleHeight = new cDiceRoll(41, 1, 10);
                    pvGnome.MaleWeight = new cDiceRoll(130, 4, 10);
                    pvGnome.FemaleWeight = new cDiceRoll(105, 4, 10);
						

					return pvGnome;
				}
            }
        }
    }
}
