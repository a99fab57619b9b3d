/*
 * A text body exposes a Value; a dynamic one also offers Evaluate.
 */
namespace AlbeNo.Core.MUD.Text
{
    public interface ITextBody
    {
	string Value 
	{
	    get;
	}
    }


    public interface IDynamicTextBody : ITextBody
    {
	string Evaluate();
    }
}
