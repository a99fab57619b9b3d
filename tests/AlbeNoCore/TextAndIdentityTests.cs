/*
 * Tests text wrapping and line splitting in TextGrid, MXP storage in the multi-format builder, and
 * equality and password hashing of identity evidence.
 */
using System;
using AlbeNo.Core.MUD.Text;
using AlbeNo.Core.Security.Identity;
using Xunit;

namespace Tests.AlbeNoCore
{
	public class TextAndIdentityTests
	{
		[Fact]
		public void TextGridWrapsOnlyTextWiderThanItsWidth()
		{
			// Width 4 cuts eight characters into two lines of four joined by the separator; two
			// characters fit and stay unchanged.
			Assert.Equal("abcd\r\nefgh", new TextGrid("abcdefgh", "\r\n", 4).WrappedText);
			Assert.Equal("ab", new TextGrid("ab", "\r\n", 4).WrappedText);
			Assert.Equal(new[] { "abc", "def", "gh" }, TextGrid.TextLines("abc\r\ndef\r\ngh", "\r\n"));
		}

		[Fact]
		public void TextGridKeepsALineOfItsWidthAndACrLf()
		{
			// A line exactly as wide as the grid, followed by a separator, gets no extra break:
			// abcd stays one line, and efghij is cut after four into efgh and ij.
			Assert.Equal("abcd\r\nefgh\r\nij", new TextGrid("abcd\r\nefghij", "\r\n", 4).WrappedText);
			Assert.Equal("abcdefghij", new TextGrid("abcdefghij", "\r\n", 10).WrappedText);
		}

		[Fact]
		public void TextGridSplitsAtAOneCharSeparator()
		{
			Assert.Equal(new[] { "ab", "cde", "f" }, TextGrid.TextLines("ab\ncde\nf", "\n"));
			Assert.Equal(3, TextGrid.GetTextHeight("ab\ncde\nf", "\n"));
			// With width 2, ab already fits and cde is cut into cd and e.
			Assert.Equal("ab\ncd\ne", new TextGrid("ab\ncde", "\n", 2).WrappedText);
		}

		[Fact]
		public void MultiFormatTextStoresMxp()
		{
			cMultiFmtTxtBldr vText = new cMultiFmtTxtBldr();
			vText.SetInFormat(TextFormatType.MXP, "<b>bold</b>");
			Assert.Equal("<b>bold</b>", vText.GetInFormat(TextFormatType.MXP));
		}

		[Fact]
		public void EvidenceIsEqualOnlyWithSameNameGuidAndPassword()
		{
			Guid vGuid = Guid.NewGuid();
			UserIdentityEvidence vId = new UserIdentityEvidence("thorin", vGuid, "mithril");
			Assert.True(vId == new UserIdentityEvidence("thorin", vGuid, "mithril"));
			Assert.True(vId != new UserIdentityEvidence("thorin", vGuid, "gold"));
			Assert.False(vId.Equals((IUserIdentityEvidence)new UserIdentityEvidence("thorin", Guid.NewGuid(), "mithril")));
			// HashedPassword has length 32 and depends only on the password: a different name and
			// guid give the same hash, while a different password does not.
			Assert.Equal(32, vId.HashedPassword.Length);
			Assert.Equal(vId.HashedPassword, new UserIdentityEvidence("balin", Guid.NewGuid(), "mithril").HashedPassword);
			Assert.NotEqual(vId.HashedPassword, new UserIdentityEvidence("thorin", vGuid, "gold").HashedPassword);
		}

		[Fact]
		public void EvidenceComparedWithNullIsUnequal()
		{
			UserIdentityEvidence vId = new UserIdentityEvidence("thorin", Guid.NewGuid(), "mithril"), vNone = null;
			Assert.True(vId != null && vNone == null);
			// Equals with null returns false rather than throwing.
			Assert.False(vId.Equals((IUserIdentityEvidence)null));
		}
	}
}
