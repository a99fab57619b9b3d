/*
 * Vocabulary for attribute affects: an interface giving operand, modifier and target attribute,
 * plus enums for five operands, three permanence modes, twenty-six attributes and two apply
 * frequencies.
 */
namespace AlbeNo.Core.MUD.Interaction.Affects.Types.Character
{
    public interface ICharacterAttributeAffect
    {
	eAffectOperands Operand { get; }
	int Modifier { get; }
	eAffectableAttributes TargetAttribute { get; }
	bool CanConcatenateWith( ICharacterAttributeAffect ICAA );
    }


    /// <summary>
    /// This enum is byte-backed, as is eAffectableAttributes, so each value fits in one byte.
    /// </summary>
    public enum eAffectOperands : byte
    {
	Add=0,
	Subtract=1,
	MultiplyBy=2,
	DivideBy=3,
	AssignTo=4
    }


    public enum eAffectPermanence
    {
	ApplyAndStayResident=0,
	ApplyAndDispose=1,
	AwaitExpiration=2
    }


    public enum eAffectableAttributes : byte
    {
	Str=0,
	Int=1,
	Wis=2,
	Dex=3,
	Con=4,
	Cha=5,
	Lck=6,
	CurHP=7,
	MaxHP=8,
	CurMP=9,
	MaxMP=10,
	CurMV=11,
	MaxMV=12,
	Alignment=13,
	DamRollPlus=14,
	HitRollPlus=15,
	Age=16,
	Gender=17,
	Consciousness=18,
	Delerium=19,
	Hunger=20,
	Thirst=21,
	Height=22,
	Weight=23,
	CurAge=24,
	MaxAge=25
    }


    public enum eApplyFrequencyType
    {
	ApplyOnce=0,
	ApplyOnIntervals=1
    }
}
