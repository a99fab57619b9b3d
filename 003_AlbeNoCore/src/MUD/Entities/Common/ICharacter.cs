/*
 * Read-only contract for a character whose stats each appear twice, as a base value and a mod
 * value, together with gender, class, race, and saving and loading in two forms: through an open
 * FileStream or a file name. It derives from the IAffectableObject of the Affects.Types namespace
 * imported here, not the one in Affects.Misc. Characters therefore also take IAffect objects
 * through IsAffectApplicable and ApplyAffect.
 */
using System.IO;
using AlbeNo.Core.MUD.Math;
using AlbeNo.Core.MUD.Text;
using AlbeNo.Core.MUD.Entities.Common;
using AlbeNo.Core.MUD.Interaction.Affects.Types;


namespace AlbeNo.Core.MUD.Entities.Common
{
    public interface ICharacter : IAffectableObject
    {

	string Name { get; }

    	int baseStr { get; }
    	int baseInt { get; }
    	int baseWis { get; }
    	int baseDex { get; }
    	int baseCon { get; }
    	int baseCha { get; }
    	int baseLck { get; }
    	eGender baseGender { get; }
    	      	
    	int baseMaxHP { get; }
    	int baseMaxMP { get; }
    	int baseMaxMV { get; }
    	

    	int baseCurHP { get; }
    	int baseCurMP { get; }
    	int baseCurMV { get; }
    	
    	int baseAlignment { get; }
    	
    	int baseHeight { get; }
    	int baseWeight { get; }
    	
    	int baseCurAge { get; }
    	int baseMaxAge { get; }
    	      	
    	
    	int modStr { get; }
    	int modInt { get; }
    	int modWis { get; }
    	int modDex { get; }
    	int modCon { get; }
    	int modCha { get; }
    	int modLck { get; }
    	eGender modGender { get; }
    	      	
    	int modMaxHP { get; }
    	int modMaxMP { get; }
    	int modMaxMV { get; }
    	
    	int modCurHP { get; }
    	int modCurMP { get; }
    	int modCurMV { get; }
    	
    	int modAlignment { get; }
    	
    	int modHeight { get; }
    	int modWeight { get; }
    	
    	int modCurAge { get; }
    	int modMaxAge { get; }

    	ICharacterClass Class { get; }
    	ICharacterRace Race { get; }

    	void WriteToFile( FileStream vFP );
    	void WriteToFile( string vFileName );
    	
    	void ReadFromFile( FileStream vFP );
    	void ReadFromFile( string vFileName );
    	
    }

    /// <summary>
    /// Gender values start at 0 for Male, and Female and Neuter follow as 1 and 2.
    /// </summary>
    public enum eGender 
    {
	Male=0,
	Female,
	Neuter
    }
}
