/*
 * Random-number helpers sharing one lazily created System.Random, plus cDiceRoll, which holds dice
 * notation such as 3+2d6, rolls it, and converts it to and from text. Each method that draws calls
 * CheckRandNumGen first.
 */
using System;

namespace AlbeNo.Core.MUD.Math
{
    public class Randomization
    {
	
	#region Class *Private* Static Members


	private static System.Random RandNumGen;
	
	
	#endregion Class *Private* Static Members
	
	
	#region Class *Private* Static Methods
	
	
	/// <summary>
	/// Creates the generator on first use; later calls reuse it, so all draws share one sequence.
	/// </summary>
	private static void CheckRandNumGen()
	{
	    if (RandNumGen == null) RandNumGen = new Random();
	}
	
	
	#endregion Class *Private* Static Methods
	
	
	
	
	
	#region Class *Public* Static Methods



	public static byte RandByte() 
	{
	    CheckRandNumGen();
	    // Scaling by 256 and truncating gives each value from 0 to 255 alike.
	    return (byte)(RandNumGen.NextDouble() * 0x100 + 0);
	}

	/// <summary>
	/// The result runs from 0 to 65535 * 65536 + 65535 = 4294967295, the whole uint range.
	/// </summary>
	public static uint RandUInt() 
	{
	    CheckRandNumGen();
	    // Next(0x10000) yields a 16-bit half from 0 to 65535, so the uint arithmetic below cannot
	    // overflow.
	    uint msb = (uint)RandNumGen.Next(0x10000);
	    uint lsb = (uint)RandNumGen.Next(0x10000);
	    return (msb * 0x10000) + lsb;
	}

	public static float RandFloat() 
	{
	    CheckRandNumGen();
	    return (float)(RandNumGen.NextDouble() * 1);
	}

	private static float RandDouble() 
	{
	    CheckRandNumGen();
	    return RandNumGen.Next();
	}




	#endregion Class *Public* Static Methods
	
	
	
	
	#region Public Classes
	
	
	public class cDiceRoll 
	{
	    public int SizeDie;
	    public int NumRolls;
	    public int RollPlus;

	    /// <summary>
	    /// Each die is a whole number from 1 to SizeDie, so the result runs from MinVal to MaxVal.
	    /// </summary>
	    public int GenerateValue() 
	    {
		int ctr=0;
		float res=0;
		CheckRandNumGen();
		// Truncating NextDouble times SizeDie gives 0 to SizeDie-1 before the +1; for 3+2d6 the
		// total lands from 5 to 15.
		for(ctr=0;ctr<NumRolls;ctr++)
		    res = res + (int)(RandNumGen.NextDouble()*SizeDie) + 1;
		return(int)(res + RollPlus);
	    }

	    public int MinVal 
	    {
		get { return (NumRolls + RollPlus); }
	    }

	    public int MaxVal 
	    {
		get { return ((SizeDie * NumRolls) + RollPlus); }
	    }

	    public float AvgVal 
	    {
		// This is the midpoint of the range: for 3+2d6, (15-5)/2+5 = 10.
		get { return (((float)MaxVal-(float)MinVal)/2+(float)MinVal); }
	    }

	    public cDiceRoll (int vRollPlus, int vNumRolls, int vSizeDie)
	    {
		SizeDie = vSizeDie;
		NumRolls = vNumRolls;
		RollPlus = vRollPlus;
	    }

	    public override string ToString() 
	    {
		string res="";
		// The plus part is printed only when nonzero: (3,2,6) prints 3+2d6 and (0,2,6) prints 2d6.
		if (RollPlus != 0) 
		    res = res + RollPlus.ToString() + "+";
		res = res + NumRolls.ToString() + "d" + SizeDie.ToString();
		return res;
	    }
	    
	    /// <summary>
	    /// Parses the ToString form with states. State 1 reads digits into RPlus until a '+' (go to
	    /// state 2) or a 'd' (those digits become the roll count; go to state 3). State 2 reads the
	    /// roll count until a 'd'. State 3 reads the die size and stops after its last digit. 3+2d6
	    /// yields 3, 2, 6 and 2d6 yields 0, 2, 6. Whitespace and other characters are skipped, and
	    /// parts never reached stay 0.
	    /// </summary>
	    public void FromString(string vStrIn) 
	    {
		string iStr = vStrIn.Trim().ToLower();
		int ctr=0;
		char cur = '\0';
		int RPlus=0, NRolls=0, SDie=0;
		int State=0;
		for(ctr=0;ctr<iStr.Length;ctr++) 
		{
		    cur = iStr[ctr];
		    if (Text.Library.isspace(cur)) continue;
		    if (State == 0) State = 1;
		    if ((State == 1) && Text.Library.isdigit(cur)) RPlus = RPlus*10 + Text.Library.atoi(cur);
		    if ((State == 2) && Text.Library.isdigit(cur)) NRolls = NRolls*10 + Text.Library.atoi(cur);
		    if ((State == 3) && Text.Library.isdigit(cur)) 
		    {
			SDie = SDie*10 + Text.Library.atoi(cur);
			if ((ctr + 1) >= iStr.Length) break;
			if (!Text.Library.isdigit(iStr[ctr+1])) break;
		    }

		    if ((State == 1) && (cur == '+')) State = 2;
		    if ((State == 1) && (cur.ToString() == "d")) 
		    {
			NRolls = RPlus;
			RPlus = 0;
			State = 3;
		    }
		    if ((State == 2) && (cur.ToString() == "d")) State = 3;
		}
		RollPlus = RPlus;
		NumRolls = NRolls;
		SizeDie = SDie;
	    }
	}


	#endregion Public Classes
	
	
    }
}
