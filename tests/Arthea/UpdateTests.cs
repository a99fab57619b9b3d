/*
 * Runs the game's timed updates in-process against the shared world. A Link puts a player in Limbo
 * with a real loopback socket so that output sent to the player can be read back, and Pulse runs a
 * single update through a new TimerRegistry as one tick of time. Tests that change Limbo or the
 * global lists hold one static lock for their whole body. The cases cover the priority queue and
 * timer order, regeneration and affect expiry, kick and combat rounds to a death, kick refusals,
 * and area reset timing.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Arthea.Abilities.Spells;
using Arthea.Abilities.Spells.Enums;
using Arthea.Affects;
using Arthea.Affects.Enums;
using Arthea.Classes;
using Arthea.Collections;
using Arthea.Commands;
using Arthea.Connections;
using Arthea.Connections.Players;
using Arthea.Continents.Areas;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Globals;
using Arthea.Updates;
using Xunit;

namespace Tests.Arthea
{
	/// <summary>
	/// Timed updates, kick and combat rounds, run in-process in The Void; time is driven by running
	/// each update through a timer registry.
	/// </summary>
	public class UpdateTests
	{
		/// <summary>
		/// A timer that only appends its name when it runs; the registry uses time for its order
		/// and interval for whether it comes back.
		/// </summary>
		sealed class Recorder : TimerAction
		{
			readonly List<string> ran;
			readonly string name;

			public Recorder(List<string> ran, string name, double time, double interval)
			{
				this.ran = ran;
				this.name = name;
				this.time = time;
				this.interval = interval;
			}

			public override void Execute() { ran.Add(name); }
		}

		sealed class Glow : Spell
		{
			/// <summary>
			/// A spell with no effect of its own; its wear-off text "The glow fades." is what the
			/// regeneration test looks for when its affect runs out.
			/// </summary>
			public Glow() : base("glow", new ClassValues(), Position.Standing, 0, 0, null, null, SpellTarget.Self, 0, "The glow fades.") { }

			public override void Process(Character ch, object argument) { }
		}

		/// <summary>
		/// Locked around every test below that changes Limbo, its characters or its items.
		/// </summary>
		static readonly object world = new object();
		/// <summary>
		/// Each Link takes the next port through Interlocked.Increment, so the first listener uses
		/// 4441 and none reuses a port in one run.
		/// </summary>
		static int port = 4440;

		/// <summary>
		/// A player in Limbo on a loopback link; output reaches the returned client when Read is called.
		/// </summary>
		sealed class Link
		{
			public readonly Player Player;
			readonly TcpClient client;

			public Link(string name, string @class, byte level)
			{
				// Builds the default area only when room 1 is missing, so every Link after the
				// first reuses the same Limbo.
				if (!Lists.Rooms.ContainsKey(1))
					Area.CreateDefaultArea();
				// Port, listen, connect and accept on one thread: the client connects before
				// AcceptSocket, and stopping the listener afterwards leaves the accepted socket
				// open.
				var listener = new TcpListener(IPAddress.Loopback, Interlocked.Increment(ref port));
				listener.Start();
				client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
				Socket socket = listener.AcceptSocket();
				listener.Stop();
				// Class is looked up by name, so the class and level given here decide which
				// skills the player can use.
				Player = new Player(null, name) { Level = level, Class = ClassList.FindName(@class) };
				Player.Room = Lists.Rooms[1];
				// Read calls Player.Connection.Process, so it depends on this constructor
				// attaching the connection to the player.
				new Connection(socket, Player);
			}

			public string Read()
			{
				// Processes the connection and waits 100 ms for bytes to arrive. It then reads one
				// chunk of at most 64 KB as ASCII, or returns "" when nothing is waiting. Tests
				// call it once early to drain output they don't check.
				Player.Connection.Process();
				Thread.Sleep(100);
				var buffer = new byte[65536];
				return client.Available > 0 ? Encoding.ASCII.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length)) : "";
			}
		}

		static void Pulse(TimerAction update)
		{
			// A new registry each time, so only the given update runs on this tick.
			var registry = new TimerRegistry();
			registry.AddTimerAction(update);
			registry.Run();
		}

		[Fact]
		public void QueuePopsInOrderAfterPushesAndUpdates()
		{
			var queue = new BinaryPriorityQueue<int>();
			foreach (int i in new[] { 5, 3, 8, 1, 9, 2, 7 })
				queue.Push(i);
			// Overwrites 9 in place with 0, and Update restores heap order from that index;
			// without it 0 could pop out of place.
			queue[queue.IndexOf(9)] = 0;
			queue.Update(queue.IndexOf(0));
			var popped = new List<int>();
			while (queue.Count > 0)
				popped.Add(queue.Pop());
			Assert.Equal(new[] { 0, 1, 2, 3, 5, 7, 8 }, popped);
		}

		[Fact]
		public void TimersFireInTimeOrderAndOnlyRepeatersComeBack()
		{
			var ran = new List<string>();
			var registry = new TimerRegistry();
			// Added out of order, they run by time (repeat at 1, middle at 2, late at 3), and only
			// the one with a nonzero interval stays queued.
			registry.AddTimerAction(new Recorder(ran, "late", 3, 0));
			registry.AddTimerAction(new Recorder(ran, "repeat", 1, 1));
			registry.AddTimerAction(new Recorder(ran, "middle", 2, 0));
			registry.Run();
			Assert.Equal(new[] { "repeat", "middle", "late" }, ran);
			Assert.Equal(1, registry.Count);
			// The short sleep lets the repeater's next time come due before the second Run.
			Thread.Sleep(10);
			registry.Run();
			Assert.Equal("repeat", ran[3]);
		}

		[Fact]
		public void CharacterAndItemUpdatesRegenerateToTheMaximumAndEndAffects()
		{
			lock (world)
			{
				var link = new Link("Healer", "Magician", 1);
				var player = link.Player;
				// Two below the maximum: one pulse is expected to restore exactly 1 point, and
				// three more stop at MaxHit without passing it.
				player.Hit = player.MaxHit - 2;
				// The Glow affect, last argument 2, is expected to be gone within the next three
				// pulses and to send its wear-off text. The Hit affect with -1 is still there at
				// the end.
				player.Affects.Add(new Affect(0, new Glow(), AffectType.AC, -5, 2));
				player.Affects.Add(new Affect(0, null, AffectType.Hit, 1, -1));
				link.Read();
				Pulse(new CharacterUpdate());
				Assert.Equal(player.MaxHit - 1, player.Hit);
				Assert.Equal(2, player.Affects.Count);
				for (int i = 0; i < 3; i++)
					Pulse(new CharacterUpdate());
				Assert.Equal(player.MaxHit, player.Hit);
				Assert.Equal(1, player.Affects.Count);
				Assert.Contains("The glow fades.", link.Read());
				// Takes the player back out of the world so later tests find Limbo without it.
				player.Release();

				var book = new Item(Lists.ItemIndexes[1]);
				book.Attach();
				// With last argument 1, this item affect is expected to end on a single
				// ItemUpdate.
				book.Affects.Add(new Affect(0, null, AffectType.AC, 1, 1));
				Pulse(new ItemUpdate());
				Assert.Equal(0, book.Affects.Count);
				book.Release();
			}
		}

		[Fact]
		public void KickStartsAFightWhoseRoundsEndInDeathWithExperience()
		{
			lock (world)
			{
				var link = new Link("Kicker", "Thief", 10);
				var player = link.Player;
				player.Learned["kick"] = 75;
				// The soul is placed in the player's room and fights at level 10 with 30 hit
				// points.
				var soul = new NonPlayer(Lists.CharIndexes[1]) { Hit = 30, Level = 10 };
				soul.Attach();
				soul.Room = player.Room;
				link.Read();
				CommandList.Interpret(player, "kick soul");
				Assert.Same(soul, player.Fighting);
				Assert.Contains("Your kick", link.Read());
				// A kick with no target is expected to hit the opponent already being fought.
				CommandList.Interpret(player, "kick");
				Assert.Contains("Your kick", link.Read());
				// Rounds stop when the dead soul has left its room (Room becomes null), with 500
				// pulses as a cap so the test can't loop forever.
				for (int i = 0; i < 500 && soul.Room != null; i++)
					Pulse(new CombatUpdate());
				string seen = link.Read();
				Assert.Contains("A lost soul is dead!", seen);
				// The gain message must show the same number as the player's experience after the
				// fight.
				Assert.Contains("You gain " + player.Experience + " experience points!", seen);
				Assert.True(player.Experience > 0);
				Assert.Null(player.Fighting);
				Assert.DoesNotContain(soul, Lists.Characters);
				player.Release();
			}
		}

		[Fact]
		public void KickIsRefusedWithoutTheSkillTheClassLevelOrThePosition()
		{
			lock (world)
			{
				// Refusals are checked one at a time, each clearing the previous cause: no learned
				// skill, level 9 where level 10 works, a Magician even at level 50, and then a
				// resting Thief.
				var link = new Link("Novice", "Thief", 10);
				var player = link.Player;
				link.Read();
				CommandList.Interpret(player, "kick soul");
				Assert.Contains("You don't know how to use that skill.", link.Read());
				player.Learned["kick"] = 75;
				player.Level = 9;
				CommandList.Interpret(player, "kick soul");
				Assert.Contains("You don't know how to use kick.", link.Read());
				player.Level = 50;
				player.Class = ClassList.FindName("Magician");
				CommandList.Interpret(player, "kick soul");
				Assert.Contains("You don't know how to use kick.", link.Read());
				player.Class = ClassList.FindName("Thief");
				player.Position = Position.Resting;
				CommandList.Interpret(player, "kick soul");
				Assert.Contains("You can't do that while resting.", link.Read());
				Assert.Null(player.Fighting);
				player.Release();
			}
		}

		[Fact]
		public void AreaUpdateResetsAnAreaWithPlayersAtHalfItsResetTimeAndAnEmptyOneAtItsWhole()
		{
			lock (world)
			{
				var link = new Link("Watcher", "Magician", 1);
				Room limbo = link.Player.Room;
				// Removes Limbo's non-players so that any that come back must come from a reset.
				foreach (Character ch in limbo.Characters.FindAll(ch => ch is NonPlayer))
					ch.Release();
				// With a player present, 15 pulses are enough to repopulate.
				for (int i = 0; i < 15; i++)
					Pulse(new AreaUpdate());
				Assert.Contains(limbo.Characters, ch => ch is NonPlayer);
				link.Player.Release();
				// Empty now, the area resets at its whole reset time.
				foreach (Character ch in limbo.Characters.FindAll(ch => ch is NonPlayer))
					ch.Release();
				// Empty, 29 pulses leave Limbo bare and the 30th resets it, twice the 15 needed
				// while a player was there.
				for (int i = 0; i < 29; i++)
					Pulse(new AreaUpdate());
				Assert.DoesNotContain(limbo.Characters, ch => ch is NonPlayer);
				Pulse(new AreaUpdate());
				Assert.Contains(limbo.Characters, ch => ch is NonPlayer);
			}
		}
	}
}
