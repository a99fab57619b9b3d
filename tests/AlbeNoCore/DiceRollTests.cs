/*
 * Tests the dice roll type. FromString must round-trip the notation, sampled rolls must stay
 * within and cover MinVal to MaxVal, and RandUInt must produce values above 16 bits.
 */
using System.Linq;
using AlbeNo.Core.MUD.Math;
using Xunit;

namespace Tests.AlbeNoCore
{
	public class DiceRollTests
	{
		[Fact]
		public void FromStringRollsWithinBounds()
		{
			var roll = new Randomization.cDiceRoll(0, 0, 0);
			roll.FromString("2+3d6");
			Assert.Equal("2+3d6", roll.ToString());
			for (int i = 0; i < 200; i++)
			{
				int value = roll.GenerateValue();
				Assert.InRange(value, roll.MinVal, roll.MaxVal);
			}
			roll.FromString("3d6");
			// Parsing "3d6" after "2+3d6" must reset the plus to 0 rather than keep the earlier 2.
			Assert.Equal(new[] { 0, 3, 6 }, new[] { roll.RollPlus, roll.NumRolls, roll.SizeDie });
		}

		[Fact]
		public void RollsReachEveryValueFromMinValToMaxVal()
		{
			var roll = new Randomization.cDiceRoll(3, 2, 6);
			var values = Enumerable.Range(0, 3000).Select(i => roll.GenerateValue()).Distinct().OrderBy(v => v);
			Assert.Equal(Enumerable.Range(roll.MinVal, roll.MaxVal - roll.MinVal + 1), values);
		}

		[Fact]
		public void RandUIntGoesBeyondSixteenBits()
		{
			Assert.Contains(Enumerable.Range(0, 100).Select(i => Randomization.RandUInt()), v => v > ushort.MaxValue);
		}
	}
}
