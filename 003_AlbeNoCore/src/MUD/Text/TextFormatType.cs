/*
 * Format codes. NoFormatting aliases ASCII, and MAX and UniqueFormatTypeCount both equal MXP.
 */
namespace AlbeNo.Core.MUD.Text
{
    public enum TextFormatType
    {
	MultiFormat=0,
	ASCII=1,
	PreANSI=2,
	ANSI=3,
	PreMXP=4,
	MXP=5,
	NoFormatting=1,
	MAX=5,
	UniqueFormatTypeCount=5
    }
}
