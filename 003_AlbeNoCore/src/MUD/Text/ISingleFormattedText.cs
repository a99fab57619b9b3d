/*
 * Contract for one string paired with a single read-only TextFormatType.
 */
using System;


namespace AlbeNo.Core.MUD.Text
{
    public interface ISingleFormattedText : IDisposable, ICloneable
    {
    	
    	TextFormatType Format 
    	{
    	    get;
    	}
    	
	string Text
	{
	    get;
	    set;
	}
	
    }
}
