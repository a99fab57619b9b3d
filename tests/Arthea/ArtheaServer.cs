using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace Tests.Arthea
{
	/// <summary>
	/// Runs the built ArtheaConsole.exe under mono in a fresh temp folder (with 002_ArtheaConsole/etc
	/// and lib/help.xml)
	/// on a loopback port; Dispose stops it and deletes the folder.
	/// </summary>
	public class ArtheaServer : IDisposable
	{
		public const string Password = "secret";
		readonly StringBuilder output = new StringBuilder();
		Process process;

		readonly string options;

		/// <summary>
		/// Starts the server on port, with reboot recovery on port + 1, and any other options.
		/// </summary>
		public ArtheaServer(int port, string options = "")
		{
			Port = port;
			this.options = options;
			Folder = Path.Combine(Path.GetTempPath(), "arthea-" + port + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Folder, "etc"));
			string etc = FindRepoPath("002_ArtheaConsole/etc");
			foreach (string file in Directory.GetFiles(etc, "*.txt"))
				File.Copy(file, Path.Combine(Folder, "etc", Path.GetFileName(file)));
			Directory.CreateDirectory(Path.Combine(Folder, "lib"));
			File.Copy(FindRepoPath("002_ArtheaConsole/lib/help.xml"), Path.Combine(Folder, "lib", "help.xml"));
			Start();
		}

		public int Port { get; }

		/// <summary>
		/// The working folder: etc/, lib/, var/ are under it.
		/// </summary>
		public string Folder { get; }

		/// <summary>
		/// What the server wrote to the console so far.
		/// </summary>
		public string Output
		{
			get { lock (output) return output.ToString(); }
		}

		public static string FindRepoPath(string relative)
		{
			for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, relative);
				if (Directory.Exists(path) || File.Exists(path))
					return path;
			}
			throw new DirectoryNotFoundException(relative);
		}

		/// <summary>
		/// Starts the process and waits until it listens.
		/// </summary>
		public void Start()
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ArtheaConsole.exe");
			var info = new ProcessStartInfo("mono", "\"" + exe + "\" --port " + Port + " --rport " + (Port + 1) + " " + options)
			{
				WorkingDirectory = Folder,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				RedirectStandardInput = true,
			};
			lock (output) output.Length = 0;
			process = new Process { StartInfo = info };
			process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			WaitForOutput("Listening on port " + Port, 60000);
		}

		/// <summary>
		/// Waits until the console output holds text.
		/// </summary>
		public void WaitForOutput(string text, int timeoutMs = 20000)
		{
			var deadline = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!Output.Contains(text))
			{
				if (DateTime.Now > deadline)
					throw new TimeoutException("Server output lacks \"" + text + "\":\n" + Output);
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// True when the process ends within timeoutMs (as after "shutdown").
		/// </summary>
		public bool WaitForExit(int timeoutMs)
		{
			return process.WaitForExit(timeoutMs);
		}

		/// <summary>
		/// Kills the process (nothing is saved but what was saved before).
		/// </summary>
		public void Stop()
		{
			if (process != null && !process.HasExited)
			{
				process.Kill();
				process.WaitForExit(10000);
			}
		}

		public void Restart()
		{
			Stop();
			Start();
		}

		public TelnetClient Connect()
		{
			return new TelnetClient(Port);
		}

		/// <summary>
		/// Creates a new character through the login (class Magician, race human) and returns
		/// its link, in the game, after the first prompt.
		/// </summary>
		public TelnetClient NewCharacter(string name)
		{
			var client = Connect();
			client.ReadUntil("name");
			client.SendLine(name);
			client.SendLine("y");
			client.SendLine(Password);
			client.SendLine(Password);
			client.Send("y", "Choose a class");
			client.Send("Magician", "Choose a race");
			client.Send("human", "[Hit enter to continue]");
			client.Send("", "> ");
			return client;
		}

		/// <summary>
		/// Logs a saved character in and returns its link after the first prompt.
		/// </summary>
		public TelnetClient Login(string name)
		{
			var client = Connect();
			client.ReadUntil("name");
			client.SendLine(name);
			client.Send(Password, "[Hit enter to continue]");
			client.Send("", "> ");
			return client;
		}

		/// <summary>
		/// The saved file of a player (the name as the login capitalises it).
		/// </summary>
		public string PlayerFile(string name)
		{
			return Path.Combine(Folder, "lib", "player", char.ToUpper(name[0]) + name.Substring(1).ToLower() + ".xml");
		}

		/// <summary>
		/// Makes a saved player an admin the README's way, while it is offline: Level 101 and the
		/// given admin commands (or powers, lower case) in AdminPowers.
		/// </summary>
		public void MakeAdmin(string name, params string[] powers)
		{
			string file = PlayerFile(name);
			var doc = XDocument.Load(file);
			doc.Root.Element("Level").Value = "101";
			var list = doc.Root.Element("AdminPowers");
			list.Add(powers.Select(p => new XElement("string", p)));
			doc.Save(file);
		}

		public void Dispose()
		{
			Stop();
			try
			{
				Directory.Delete(Folder, true);
			}
			catch (IOException)
			{
			}
		}
	}

	/// <summary>
	/// A telnet link for tests: telnet commands and ANSI colours are taken out of what is read.
	/// </summary>
	public sealed class TelnetClient : IDisposable
	{
		static readonly Regex ansi = new Regex("\u001b\\[[0-9;]*[A-Za-z]");
		readonly TcpClient tcp;
		readonly NetworkStream stream;
		readonly StringBuilder text = new StringBuilder();
		readonly byte[] buffer = new byte[4096];
		int iacState;

		public TelnetClient(int port)
		{
			tcp = new TcpClient("127.0.0.1", port);
			stream = tcp.GetStream();
		}

		/// <summary>
		/// Reads until text comes and returns everything up to and including it; throws with what
		/// came when it doesn't within timeoutMs.
		/// </summary>
		public string ReadUntil(string wanted, int timeoutMs = 10000)
		{
			var deadline = DateTime.Now.AddMilliseconds(timeoutMs);
			while (true)
			{
				string seen = ansi.Replace(text.ToString(), "");
				int at = seen.IndexOf(wanted, StringComparison.Ordinal);
				if (at >= 0)
				{
					text.Length = 0;
					text.Append(seen.Substring(at + wanted.Length));
					return seen.Substring(0, at + wanted.Length);
				}
				int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
				if (left <= 0 || !Read(left))
					throw new TimeoutException("Waited for \"" + wanted + "\", got:\n" + seen);
			}
		}

		/// <summary>
		/// Everything that comes within quietMs (for checking what was not sent).
		/// </summary>
		public string ReadAll(int quietMs = 500)
		{
			while (Read(quietMs))
			{
			}
			string seen = ansi.Replace(text.ToString(), "");
			text.Length = 0;
			return seen;
		}

		/// <summary>
		/// True when the server closes the link within timeoutMs.
		/// </summary>
		public bool WaitForClose(int timeoutMs = 5000)
		{
			var deadline = DateTime.Now.AddMilliseconds(timeoutMs);
			try
			{
				while (DateTime.Now < deadline)
				{
					stream.ReadTimeout = Math.Max(1, (int)(deadline - DateTime.Now).TotalMilliseconds);
					if (stream.Read(buffer, 0, buffer.Length) == 0)
						return true;
				}
			}
			catch (IOException)
			{
				return tcp.Client.Poll(0, SelectMode.SelectRead) && tcp.Client.Available == 0;
			}
			return false;
		}

		public void SendLine(string line)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(line + "\r\n");
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Sends a line and reads until the wanted text.
		/// </summary>
		public string Send(string line, string wanted)
		{
			SendLine(line);
			return ReadUntil(wanted);
		}

		bool Read(int timeoutMs)
		{
			stream.ReadTimeout = timeoutMs;
			int count;
			try
			{
				count = stream.Read(buffer, 0, buffer.Length);
			}
			catch (IOException)
			{
				return false;
			}
			for (int i = 0; i < count; i++)
			{
				byte b = buffer[i];
				switch (iacState)
				{
					case 0:
						if (b == 255)
							iacState = 1;
						else if (b != '\r')
							text.Append((char)b);
						break;
					case 1:
						iacState = b == 250 ? 3 : b >= 251 && b <= 254 ? 2 : 0;
						break;
					case 2:
						iacState = 0;
						break;
					case 3:
						if (b == 240)
							iacState = 0;
						break;
				}
			}
			return count > 0;
		}

		public void Dispose()
		{
			tcp.Close();
		}
	}
}
