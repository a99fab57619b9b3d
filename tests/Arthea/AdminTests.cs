/*
 * Telnet tests for the admin commands, run against live server processes. A shared fixture on port
 * 4120 serves the lock and grant tests. The shutdown and reboot tests each start their own server,
 * because those commands end the process. An admin is made by creating a character, quitting,
 * editing its saved file offline with MakeAdmin, and then logging in.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.Arthea
{
	public sealed class AdminServer : ArtheaServer
	{
		/// <summary>
		/// The server also takes port + 1 for reboot recovery, so the other servers here use 4130
		/// and 4132 to avoid a clash.
		/// </summary>
		public AdminServer() : base(4120) { }
	}

	/// <summary>
	/// adminlock, grant, shutdown and reboot over telnet, by admins made the README's way.
	/// </summary>
	public class AdminTests : IClassFixture<AdminServer>
	{
		readonly AdminServer server;

		public AdminTests(AdminServer server)
		{
			this.server = server;
		}

		static void MakeAdmin(ArtheaServer server, string name, params string[] powers)
		{
			// MakeAdmin loads the saved player file, so the new character quits before the file is
			// edited.
			using (var client = server.NewCharacter(name))
				client.Send("quit", "Good-bye!");
			server.MakeAdmin(name, powers);
		}

		[Fact]
		public void AdminLockKeepsOutPlayersButNotAdmins()
		{
			// The link is closed at once; Plain only has to exist as a player for the refusal
			// check and the final login.
			using (server.NewCharacter("Plain")) { }
			MakeAdmin(server, "Locker", "adminlock", "save");
			using (var admin = server.Login("Locker"))
			{
				Assert.Contains("Admin lock activated.", admin.Send("adminlock", "> "));
				// The world save keeps the lock in force across the restart below, which kills the
				// process without saving.
				admin.Send("save world", "World saved.");
			}
			server.Restart();
			using (var admin = server.Login("Locker"))
			{
				using (var client = server.Connect())
				{
					client.ReadUntil("name");
					client.SendLine("Plain");
					// An existing player is refused after the password and a new name right after
					// it is typed; both links are then closed.
					client.Send(ArtheaServer.Password, "The game is locked to administrators.");
					Assert.True(client.WaitForClose());
				}
				using (var client = server.Connect())
				{
					client.ReadUntil("name");
					client.Send("Newcomer", "The game is locked to administrators.");
					Assert.True(client.WaitForClose());
				}
				admin.Send("quit", "Good-bye!");
			}
			// Running adminlock again turns the lock off, which the final login of Plain confirms.
			using (var admin = server.Login("Locker"))
				Assert.Contains("Admin lock deactivated.", admin.Send("adminlock", "> "));
			using (server.Login("Plain")) { }
		}

		[Fact]
		public void GrantTogglesPowersAndCommandsAndRefusesTheRest()
		{
			MakeAdmin(server, "Granter", "grant");
			MakeAdmin(server, "Helper");
			using (var player = server.NewCharacter("Mortal"))
			using (var helper = server.Login("Helper"))
			using (var admin = server.Login("Granter"))
			{
				Assert.Contains("No such admin.", admin.Send("grant nobody save", "> "));
				Assert.Contains("Mortal is not an admin.", admin.Send("grant mortal save", "> "));
				string refused = admin.Send("grant helper dance", "> ");
				Assert.Contains("That is not an admin command.", refused);
				// The refusal lists the grantable names, among them the HolyLight power and the
				// shutdown command.
				Assert.Contains("HolyLight", refused);
				Assert.Contains("shutdown", refused);

				// Without the Save power, "save world" saves only Helper itself.
				helper.Send("save world", "Helper saved.");
				Assert.Contains("You grant Helper the Save power.", admin.Send("grant helper save", "> "));
				helper.ReadUntil("You have been granted access to the Save power.");
				helper.Send("save world", "World saved.");
				Assert.True(File.Exists(Path.Combine(server.Folder, "etc", "config.xml")));
				// Granting the same power a second time revokes it.
				Assert.Contains("You revoke the Save power from Helper.", admin.Send("grant helper save", "> "));

				helper.Send("adminlock", "Huh?");
				Assert.Contains("You grant Helper the adminlock command.", admin.Send("grant helper adminlock", "> "));
				helper.Send("adminlock", "Admin lock activated.");
				helper.Send("adminlock", "deactivated.");
				Assert.Contains("You revoke the adminlock command from Helper.", admin.Send("grant helper adminlock", "> "));
				helper.Send("adminlock", "Huh?");
			}
		}

		[Fact]
		public void ShutdownTellsTheWorldSavesAndExits()
		{
			using (var own = new ArtheaServer(4130))
			{
				MakeAdmin(own, "Closer", "shutdown");
				using (var player = own.NewCharacter("Stayer"))
				using (var admin = own.Login("Closer"))
				{
					player.Send("color", "> ");
					Assert.Contains("Shutdown activated.", admin.Send("shutdown", "Shutdown activated."));
					player.ReadUntil("Closer has initiated a shutdown.");
					Assert.True(own.WaitForExit(20000));
					Assert.True(player.WaitForClose());
				}
				// The file read after exit shows that shutdown saved the player who was still
				// connected, with Bits 8.
				Assert.Contains("<Bits>8</Bits>", File.ReadAllText(own.PlayerFile("Stayer")));
			}
		}

		[Fact]
		public void RebootStartsANewServerThatTakesLogins()
		{
			using (var own = new ArtheaServer(4132))
			{
				// The shutdown power lets the test stop the rebooted server through telnet.
				MakeAdmin(own, "Rebooter", "reboot", "shutdown");
				try
				{
					using (var admin = own.Login("Rebooter"))
					{
						admin.SendLine("reboot");
						Assert.True(admin.WaitForClose(30000));
					}
					Assert.True(own.WaitForExit(30000));
					// Dispose only kills the process this ArtheaServer started, which has already
					// exited, so the new process is stopped by logging in and sending shutdown.
					using (var again = LoginWhenUp(own, "Rebooter"))
						again.Send("shutdown", "Shutdown activated.");
				}
				catch
				{
					// Stop a new process that came up but failed the test.
					using (var again = LoginWhenUp(own, "Rebooter"))
						again.Send("shutdown", "Shutdown activated.");
					throw;
				}
			}
		}

		static TelnetClient LoginWhenUp(ArtheaServer server, string name)
		{
			// Failed logins are retried every 200 ms until 30 seconds have passed; after that the
			// exception filter is false and the last failure propagates.
			var deadline = DateTime.Now.AddSeconds(30);
			while (true)
			{
				try
				{
					return server.Login(name);
				}
				catch (Exception) when (DateTime.Now < deadline)
				{
					Thread.Sleep(200);
				}
			}
		}
	}
}
