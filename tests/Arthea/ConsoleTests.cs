/*
 * Runs ArtheaConsole.exe under mono as a child process, in a new temporary working folder, and
 * checks what it prints for bad ports, --version and --help. Run feeds one line of standard input,
 * collects all standard output, requires exit within 20 seconds, and deletes the folder even when
 * an assertion fails. The absence of "booting" in the output shows these options exit without
 * starting the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Arthea
{
	/// <summary>
	/// ArtheaConsole's options.
	/// </summary>
	public class ConsoleTests
	{
		static string Run(string arguments, string input)
		{
			string folder = Path.Combine(Path.GetTempPath(), "arthea-console-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArtheaConsole.exe") + "\" " + arguments)
				{
					WorkingDirectory = folder,
					UseShellExecute = false,
					RedirectStandardOutput = true,
					RedirectStandardInput = true,
				};
				using (var process = Process.Start(info))
				{
					// The single input line is the Enter that --version waits for before exiting.
					process.StandardInput.WriteLine(input);
					// Reading standard output to the end before WaitForExit keeps a full output
					// pipe from stalling the child while the test waits on it.
					string output = process.StandardOutput.ReadToEnd();
					Assert.True(process.WaitForExit(20000));
					return output;
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void BadPortNumbersAreRefusedBeforeTheServerStarts()
		{
			// 70000 is above the TCP port range, and "abc" is not a number; each check has its own
			// message.
			Assert.Equal("Invalid port number.", Run("--port 70000", "").Trim());
			Assert.Equal("Invalid reboot recovery port number.", Run("--rport abc", "").Trim());
		}

		[Fact]
		public void VersionPrintsTheVersionsAndExitsAfterEnter()
		{
			string output = Run("--version", "");
			Assert.StartsWith("Arthea v", output);
			Assert.Contains("(Console v", output);
			Assert.Contains("Arthea, a telnet MUD server.", output);
			Assert.DoesNotContain("booting", output);
		}

		[Fact]
		public void HelpListsTheOptionsAndExits()
		{
			string output = Run("--help", "");
			Assert.Contains("--rport <port> : set reboot recovery port", output);
			Assert.DoesNotContain("booting", output);
		}
	}
}
