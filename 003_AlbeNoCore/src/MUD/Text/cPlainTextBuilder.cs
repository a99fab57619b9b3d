/*
 * Holds one string whose reported format is always ASCII. The text can be set freely; Clone copies
 * it into a new builder and Dispose drops it to null.
 */
using System;

namespace AlbeNo.Core.MUD.Text
{
    public class cPlainTextBuilder : ISingleFormattedText, IDisposable, ICloneable
    {
	
	#region Protected Class Properties
	
	
	protected string  pNativeText;
	
	
	#endregion Protected Class Properties


	#region Public Class Properties


    	public TextFormatType Format 
    	{
    	    get { return TextFormatType.ASCII; }
    	}
    	
	public string Text 
	{
	    get { return pNativeText; }
	    set { pNativeText = value; }
	}
	
	
	#endregion Public Class Properties



	#region Public Class Methods
	
	
	public void Dispose()
	{
	    pNativeText = null;
	}
	
	public object Clone()
	{
	    return new cPlainTextBuilder(this.Text);
	}
	
	
	#endregion Public Class Methods
	
	
	
	
	#region Public Class Constructors
	
	
	/// <summary>
	/// Starts with an empty string rather than null.
	/// </summary>
	public cPlainTextBuilder()
	{
	    pNativeText = "";
	}
	
	public cPlainTextBuilder(string vText)
	{
	    pNativeText = vText;
	}
	
	
	#endregion Public Class Constructors
    }
}
