/*
 * Tests player characters built through permanent attribute affects. They cover applying and
 * removing races, refusing out-of-bounds characters, looking up renamed players in a list, and
 * round-tripping a character through an XML file. Rolled gives every test the same base stats, so
 * the expected numbers below are traced from its array.
 */
using System.IO;
using System.Reflection;
using AlbeNo.Core.MUD.Entities.Common;
using AlbeNo.Core.MUD.Entities.PC;
using AlbeNo.Core.MUD.Interaction.Affects.Types.Character;
using Xunit;

namespace Tests.AlbeNoCore
{
	public class CharacterTests
	{
		/// <summary>
		/// A character with Str 15 Int 10 Wis 12 Dex 11, the given Con, Cha 9 Lck 13, set the way a caller sets base stats.
		/// </summary>
		static cPlayerCharacter Rolled(int vCon)
		{
			cPlayerCharacter vChar = new cPlayerCharacter();
			// Index i is cast to eAffectableAttributes, so this order relies on the enum numbering
			// its first seven members as the summary lists them; the fifth entry is Con.
			int[] vStats = { 15, 10, 12, 11, vCon, 9, 13 };
			for (int i = 0; i < vStats.Length; i++)
				cCharacterAttributeAffect.ApplyPermanentAffect(vChar, "Roll", (eAffectableAttributes)i, vStats[i], false);
			return vChar;
		}

		[Fact]
		public void RaceAppliesAndRemovesItsModifiersAndAge()
		{
			cPlayerCharacter vChar = Rolled(14);
			ICharacter vI = vChar;
			cRace vDwarf = DefaultRaces.Dwarf;
			vDwarf.ApplyToChar(vChar);
			Assert.Same(vDwarf, vChar.Race);
			// Rolled Con 14 becomes 15 and Cha 9 becomes 8 in both the base and the mod values, so
			// the dwarf's +1 Con and -1 Cha reach the base stats, not only the modified ones.
			Assert.Equal(new[] { 15, 15, 8, 8 }, new[] { vI.baseCon, vI.modCon, vI.baseCha, vI.modCha });
			Assert.InRange(vI.modCurAge, vDwarf.StartAge.MinVal, vDwarf.StartAge.MaxVal);
			Assert.InRange(vI.modHeight, vDwarf.MaleHeight.MinVal, vDwarf.MaleHeight.MaxVal);
			vDwarf.RemoveFromChar(vChar);
			Assert.Null(vChar.Race);
			// Removal must undo every change: Con back to 14, Cha back to 9, and age and height
			// back to 0.
			Assert.Equal(new[] { 14, 9, 0, 0 }, new[] { vI.modCon, vI.modCha, vI.modCurAge, vI.modHeight });
		}

		[Fact]
		public void RaceRefusesACharacterOutOfBounds()
		{
			cPlayerCharacter vChar = Rolled(10);
			// Con 10 is outside the dwarf's bounds, and ApplyToChar leaves such a character
			// untouched: no race and Con still 10.
			Assert.False(DefaultRaces.Dwarf.IsValidForChar(vChar));
			DefaultRaces.Dwarf.ApplyToChar(vChar);
			Assert.Null(vChar.Race);
			Assert.Equal(10, ((ICharacter)vChar).modCon);
		}

		[Fact]
		public void InterfaceGivesTheAppliedRaceAndTheClass()
		{
			cPlayerCharacter vChar = Rolled(14);
			DefaultRaces.Elf.ApplyToChar(vChar);
			vChar.Class = new cClass();
			Assert.Same(DefaultRaces.Elf, ((ICharacter)vChar).Race);
			Assert.Same(vChar.Class, ((ICharacter)vChar).Class);
		}

		[Fact]
		public void RenamedPlayerIsFoundInItsListUnderTheNewName()
		{
			cPlayerCharacter vChar = new cPlayerCharacter();
			vChar.SetName("Grishnak");
			cPlayerCharacterList vPlayers = new cPlayerCharacterList();
			vPlayers.Add(vChar.CreateReference());
			vChar.SetName("Ugluk");
			// Looking up the lower-case new name at index 0 shows that the list matches references
			// by the character's current name and ignores case.
			Assert.Equal(0, vPlayers.IndexOf(new cPlayerCharacterRef("ugluk")));
			Assert.False(vPlayers.Contains(new cPlayerCharacterRef("Grishnak")));
		}

		[Fact]
		public void CharacterWrittenToAFileReadsBackEqual()
		{
			cPlayerCharacter vChar = Rolled(14);
			vChar.SetName("Thorin");
			vChar.Password = "mithril";
			DefaultRaces.Gnome.ApplyToChar(vChar);
			vChar.Class = new cClass();
			vChar.Class.Name = "Warrior";
			string vFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
			((ICharacter)vChar).WriteToFile(vFile);
			cPlayerCharacter vRead = new cPlayerCharacter();
			((ICharacter)vRead).ReadFromFile(vFile);
			File.Delete(vFile);
			Assert.Equal("mithril", vRead.Password);
			Assert.Same(DefaultRaces.Gnome, vRead.Race);
			Assert.Equal("Warrior", vRead.Class.Name);
			// Every int, string or eGender property on ICharacter is compared by reflection, so a
			// new property of those types must also survive the file round trip.
			foreach (PropertyInfo vProp in typeof(ICharacter).GetProperties())
				if (vProp.PropertyType == typeof(int) || vProp.PropertyType == typeof(string) || vProp.PropertyType == typeof(eGender))
					Assert.Equal(vProp.GetValue(vChar), vProp.GetValue(vRead));
		}

		[Fact]
		public void HitRollBonusGivenByAnAffectIsWrittenToTheFile()
		{
			cPlayerCharacter vChar = Rolled(14);
			cCharacterAttributeAffect.ApplyPermanentAffect(vChar, "Ring", eAffectableAttributes.HitRollPlus, 3, false);
			string vFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
			((ICharacter)vChar).WriteToFile(vFile);
			string vXml = File.ReadAllText(vFile);
			File.Delete(vFile);
			// The permanent affect raises both values, so Base and Mod are both 3.
			Assert.Contains("<Attr Name=\"HitRollPlus\" Base=\"3\" Mod=\"3\" />", vXml);
		}
	}
}
