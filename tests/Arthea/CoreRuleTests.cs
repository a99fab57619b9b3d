/*
 * Unit-tests core helpers in process, with no server: Arthea.String argument parsing, comparison
 * and display length, Flag bit tests, ClassValues XML round trips and command-line Arguments. The
 * alias AString stands for Arthea.String so it does not clash with System.String.
 */
using System.IO;
using System.Xml.Serialization;
using Arthea;
using Arthea.Abilities;
using Arthea.Classes;
using Xunit;
using AString = Arthea.String;

namespace Tests.Arthea
{
	public class CoreRuleTests
	{
		[Fact]
		public void FirstArgTakesTheWordOffAndKeepsTheRest()
		{
			// FirstArg skips the leading spaces, removes and returns the first word, and leaves
			// the rest in place with its trailing space. GetArgs then splits what is left into
			// words.
			AString argument = "  grant  bob shutdown ";
			Assert.Equal("grant", (string)argument.FirstArg());
			Assert.Equal("bob shutdown ", (string)argument);
			Assert.Equal(new[] { "bob", "shutdown" }, argument.GetArgs());
			argument.FirstArg();
			argument.FirstArg();
			// After "bob" and "shutdown" are taken, a further FirstArg returns empty, and ! on an
			// empty String is true.
			Assert.True(argument.FirstArg().IsEmpty);
			Assert.True(!argument);
		}

		[Fact]
		public void IsPrefixOfIgnoresCaseAndRefusesEmpty()
		{
			Assert.True(new AString("sw").IsPrefixOf("Sword"));
			Assert.False(new AString("swords").IsPrefixOf("Sword"));
			Assert.False(new AString("").IsPrefixOf("Sword"));
			Assert.False(new AString("sw").IsPrefixOf(null));
		}

		[Fact]
		public void DisplayLengthSkipsColourCodesAndHiddenRuns()
		{
			Assert.Equal(5, new AString("~Rab~~c\u0096~Wzz\u0097d~x").DisplayLength);
		}

		[Fact]
		public void StringsCompareByText()
		{
			AString a = "look", b = new AString("look");
			Assert.True(a == b && a == "look" && "look" == a);
			Assert.True(a.Equals(b) && a.GetHashCode() == b.GetHashCode());
			AString none = null;
			// A null String compares equal to null, and ! treats it as empty.
			Assert.True(none == null && !none);
		}

		[Fact]
		public void FlagHasMeansAnyBitOfTheMask()
		{
			var flag = new Flag(8);
			// 504 shares the 8 bit with the flag, while 7 has only the 1, 2 and 4 bits, so Has is
			// true for any overlap. Toggle(10) turns 8 off and 2 on, which leaves 2.
			Assert.True(flag.Has(504) && !flag.Has(7));
			flag.Toggle(8 | 2);
			Assert.Equal(2UL, flag.Bits);
			Assert.True(Flag.Has(global::Arthea.Boards.Enums.BoardPermissions.Admin | global::Arthea.Boards.Enums.BoardPermissions.Personal,
			                     global::Arthea.Boards.Enums.BoardPermissions.Admin));
		}

		[Fact]
		public void ClassValuesComeBackFromXml()
		{
			var serializer = new XmlSerializer(typeof(ClassValues));
			var text = new StringWriter();
			// CreateLevels takes class names and levels in pairs; the indexer must give both back
			// after the XML round trip.
			serializer.Serialize(text, Ability.CreateLevels("Warrior", 5, "Thief", 10));
			var read = (ClassValues)serializer.Deserialize(new StringReader(text.ToString()));
			Assert.Equal(5, read["Warrior"]);
			Assert.Equal(10, read["Thief"]);
		}

		[Fact]
		public void ArgumentsReadBothFormsAndBareFlags()
		{
			// Both "--" and "-" mark an option name. A following value is taken, a bare flag maps
			// to "", and an absent option gives null.
			var args = new Arguments(new[] { "--port", "4000", "-rport", "4010", "-reboot", "-h" });
			Assert.Equal("4000", args["port"]);
			Assert.Equal("4010", args["rport"]);
			Assert.Equal("", args["reboot"]);
			Assert.Equal("", args["h"]);
			Assert.Null(args["version"]);
			// "-1" reads as an option, not a value, so port is left as a bare flag.
			Assert.Equal("", new Arguments(new[] { "--port", "-1" })["port"]);
		}
	}
}
