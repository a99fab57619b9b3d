/*
 * Holds one string whose reported format is always PreANSI. The text can be set freely; Clone
 * copies it into a new builder and Dispose drops it to null.
 */
using System;

namespace AlbeNo.Core.MUD.Text.Color
{
    public class cColorTextBuilder : ISingleFormattedText, IDisposable, ICloneable
    {
	
	#region Protected Class Properties
	
	
	protected string  pNativeText;
	
	
	#endregion Protected Class Properties


	#region Public Class Properties


    	public TextFormatType Format 
    	{
    	    get { return TextFormatType.PreANSI; }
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
	    return new cColorTextBuilder(this.Text);
	}
	
	
	#endregion Public Class Methods
	
	
	
	
	#region Public Class Constructors
	
	
	/// <summary>
	/// Starts with an empty string rather than null.
	/// </summary>
	public cColorTextBuilder()
	{
	    pNativeText = "";
	}
	
	public cColorTextBuilder(string vText)
	{
	    pNativeText = vText;
	}
	
	
	#endregion Public Class Constructors
	
    }
}
