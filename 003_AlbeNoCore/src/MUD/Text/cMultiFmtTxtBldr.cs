/*
 * Keeps one string per TextFormatType in an array indexed by the enum's value, so ASCII text sits
 * in slot 1 and MXP text in slot 5. Writers fill slots through SetInFormat or Set. Readers query
 * them through GetInFormat and SupportsFormat, and the native format picks which slot NativeText
 * returns.
 */
using System;
using System.Collections;

namespace AlbeNo.Core.MUD.Text
{
    public class cMultiFmtTxtBldr : IMultiFormattedText, System.IDisposable, System.ICloneable
    {
	
	#region Class Members
	
	
	private string[]           pTextItems;
	private TextFormatType     pNativeFormat;
	
	
	#endregion Class Members
	
	
	#region Public Class Methods
	
	
	public void SetNativeFormat( TextFormatType vFrmtType )
	{
	    pNativeFormat = vFrmtType;
	}
	
	
	#endregion Public Class Methods
	
	
	
	
	#region Public Class Constructors
	
	
	public cMultiFmtTxtBldr()
	{
	    int ctr=0;
	    // One slot for each format up to MXP (5), so there are six.
	    pTextItems    = new string[(int)TextFormatType.MXP + 1];
	    // MultiFormat is the starting native format, and GetInFormat returns null for it, so
	    // NativeText is null until SetNativeFormat chooses a real format.
	    pNativeFormat = TextFormatType.MultiFormat;
	    for (ctr=0;ctr<(int)TextFormatType.UniqueFormatTypeCount;ctr++) 
	    { 
		pTextItems[ctr] = null;
	    }
	}

	public void SetInFormat( TextFormatType vFrmtType, string vText ) 
	{
	    // An enum value above 5 or below 0 throws IndexOutOfRangeException; a null vText empties
	    // the slot.
	    pTextItems[(int)vFrmtType] = vText;
	}
	
	public void Set( ISingleFormattedText vFmtdTxt ) 
	{
	    SetInFormat( vFmtdTxt.Format, vFmtdTxt.Text );
	}


	public void Clear() 
	{
	    int ctr=0;
	    for (ctr=0;ctr<pTextItems.GetLength(0);ctr++) { 
		pTextItems[ctr] = null;
	    }
	}
	
	public bool SupportsFormat( TextFormatType vFrmtType )
	{
	    // MultiFormat always counts as supported; any other in-range format counts only once its
	    // slot holds non-null text.
	    if (vFrmtType >= (TextFormatType)pTextItems.GetLength(0))
		return false;
	    else if (vFrmtType < 0)
		return false;
	    else if (vFrmtType == TextFormatType.MultiFormat)
		return true;
	    else if (pTextItems[(int)vFrmtType] == null)
		return false;
	    return true;
	}
	
	public string GetInFormat( TextFormatType vFrmtType )
	{
	    if (vFrmtType >= (TextFormatType)pTextItems.GetLength(0))
		return null;
	    else if (vFrmtType < 0)
		return null;
	    else if (vFrmtType == TextFormatType.MultiFormat)
		return null;
	    return pTextItems[(int)vFrmtType];
	}

	
	#endregion Public Class Methods
	
	
	#region Public Class Properties
	
	
	public TextFormatType NativeFormat 
	{
	    get { return pNativeFormat; }
	}

	public string NativeText 
	{
	    get { return GetInFormat( NativeFormat ); }
	}

    	public ArrayList SupportedFormats 
    	{
    	    get 
    	    {
    		// Scans values 0 to 4, and slot 0 is MultiFormat, so it is always listed. After one
    		// SetInFormat for ANSI, the list holds MultiFormat and ANSI and the count is 2.
    		ArrayList T_AL = new ArrayList();
    		int ctr=0;
    		for (ctr=0;ctr<(int)TextFormatType.UniqueFormatTypeCount;ctr++) 
    		    if (SupportsFormat( (TextFormatType)ctr )) 
    		    	T_AL.Add( (TextFormatType)ctr );
    		return T_AL;
    	    }
    	}
    	
    	public int SupportedFormatsCount 
    	{
    	    get 
    	    {
    		int ctr=0;
    		int supFrmtCount = 0;
    		for (ctr=0;ctr<(int)TextFormatType.UniqueFormatTypeCount;ctr++) 
    		    if (SupportsFormat( (TextFormatType)ctr )) 
    			supFrmtCount++;
    		return supFrmtCount;
    	    }
    	}




	#endregion Public Class Properties
	
	
	
	#region Public Class Methods
	
	
	/// <summary>
	/// Drops the array, so any later call that indexes it throws NullReferenceException.
	/// </summary>
	public void Dispose()
	{
	    pTextItems = null;
	}
	
	
	public object Clone()
	{
	    cMultiFmtTxtBldr T_MFTB = new cMultiFmtTxtBldr();
	    // Array.Clone copies the slot references; strings are immutable, so the clone's slots
	    // change independently.
	    T_MFTB.pTextItems = (string[])pTextItems.Clone();
	    T_MFTB.pNativeFormat = pNativeFormat;
	    return T_MFTB;
	}
	
	
	#endregion Public Class Methods
    }
}
