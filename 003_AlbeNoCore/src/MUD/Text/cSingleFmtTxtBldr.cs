/*
 * Holds one string together with a TextFormatType chosen at construction and fixed afterwards;
 * only the text can change. Clone copies both into a new builder, and Dispose drops the text to
 * null.
 */
using System;

namespace AlbeNo.Core.MUD.Text
{
    public class cSingleFmtTxtBldr : ISingleFormattedText, IDisposable, ICloneable
    {
	
	#region Protected Class Properties
	
	
	protected TextFormatType pNativeFormat;
	protected string         pNativeText;
	
	
	#endregion Protected Class Properties


	#region Public Class Properties


    	public TextFormatType Format 
    	{
    	    get { return pNativeFormat; }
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
	    return new cSingleFmtTxtBldr( this.Format, this.Text );
	}
	
	
	#endregion Public Class Methods
	
	
	
	
	#region Public Class Constructors
	
	
	/// <summary>
	/// This one-argument form starts with an empty string, not null.
	/// </summary>
	public cSingleFmtTxtBldr( TextFormatType vFmtType )
	{
	    pNativeText     = "";
	    pNativeFormat   = vFmtType;
	}
	
	public cSingleFmtTxtBldr( TextFormatType vFmtType, string vText )
	{
	    pNativeText     = vText;
	    pNativeFormat   = vFmtType;
	}
	
	
	#endregion Public Class Constructors
    }
}
