/*
 * Checks how Script.Interpret handles its control words (if, else, endif, and, or, end) and its
 * call level, using a RecordingScript whose InterpretCommand only appends each ordinary command it
 * is handed. Run joins the given lines with newlines, makes a new script and a do-nothing Owner
 * for each case, and returns what was recorded. The expected lists are therefore exactly the
 * commands that the control flow let through.
 */
using System;
using System.Collections.Generic;
using Arthea.Scripts;
using Arthea.Scripts.Interfaces;
using Xunit;
using AString = Arthea.String;

namespace Tests.Arthea
{
	/// <summary>
	/// Script.Interpret's control words, run in-process with a script that records its commands.
	/// </summary>
	public class ScriptTests
	{
		sealed class Owner : IScriptable
		{
			public string Name { get; set; }
			public string ShortDescr { get; set; }
			public Script CreateScript(ScriptCode code, AString trigger) { return null; }
		}

		sealed class RecordingScript : Script
		{
			/// <summary>
			/// The commands Interpret passed on, in the order they ran.
			/// </summary>
			public readonly List<string> Ran = new List<string>();

			public RecordingScript(params string[] lines)
				: base(new ScriptCode { Id = 1, Text = string.Join(Environment.NewLine, lines) }, "x") { }

			protected override bool InterpretCommand(IScriptable from, AString cmd, AString argument)
			{
				Ran.Add(cmd);
				// Re-enters Interpret from inside a command, so each "again" nests one call deeper
				// until the call level limit stops the chain.
				if (cmd == "again")
					Interpret(from, null, null, null);
				return true;
			}
		}

		static List<string> Run(params string[] lines)
		{
			var script = new RecordingScript(lines);
			script.Interpret(new Owner(), null, null, null);
			return script.Ran;
		}

		[Fact]
		public void NestedIfAndElseRunOnlyTheTrueBranches()
		{
			// Trace: the outer if is true and the inner a == b is false, so "one" is skipped and
			// its else runs "two". "three" follows, and the outer else skips "four". After "five",
			// the false if skips its whole nested block ("six"), and its else runs "seven".
			Assert.Equal(new[] { "two", "three", "five", "seven" }, Run(
				"if a == a", "if a == b", "one", "else", "two", "endif", "three", "else", "four", "endif", "five",
				"if a == b", "if a == a", "six", "endif", "else", "seven", "endif"));
		}

		[Fact]
		public void AndNeedsBothChecksAndOrEither()
		{
			// a == a and a == b fails, so "none" is skipped. a == b or b == b passes and runs
			// "either". a == a and b != a passes and runs "both".
			Assert.Equal(new[] { "either", "both" }, Run(
				"if a == a", "and a == b", "none", "endif",
				"if a == b", "or b == b", "either", "endif",
				"if a == a", "and b != a", "both", "endif"));
		}

		[Fact]
		public void OrderingComparesNumbersAsNumbersAndShortLinesRun()
		{
			// "9 < 10" is expected to pass, so digits compare by value and not as text, where "9"
			// sorts after "10". "b >= a" compares letters, "a > b" fails, "random > 0" passes, and
			// the one-letter line "x" still runs.
			Assert.Equal(new[] { "less", "text", "random", "x" }, Run(
				"if 9 < 10", "less", "endif", "if b >= a", "text", "endif", "if a > b", "no", "endif",
				"if random > 0", "random", "endif", "x"));
		}

		[Fact]
		public void BadOperatorAndEndStopTheScript()
		{
			// The unknown operator "~" stops the whole script, so neither "inside" nor "after"
			// runs.
			Assert.Equal(new[] { "before" }, Run("before", "if a ~ b", "inside", "endif", "after"));
			Assert.Equal(new[] { "one" }, Run("one", "end", "two"));
		}

		[Fact]
		public void CallLevelLimitsNestingAndIsGivenBackAfterEachRun()
		{
			// A second "again" run also reaches 5, so the levels used by the first run were given
			// back when it finished.
			Assert.Equal(5, Run("again").Count);
			Assert.Equal(5, Run("again").Count);
			// Six nested ifs pass the same limit, so nothing is recorded, not even "deep".
			Assert.Empty(Run("if a == a", "if a == a", "if a == a", "if a == a", "if a == a", "if a == a", "deep", "endif"));
			Assert.Equal(new[] { "still" }, Run("still"));
		}
	}
}
