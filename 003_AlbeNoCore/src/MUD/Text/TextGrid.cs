/*
 * Measures, splits and wraps text whose lines are divided by a caller-chosen separator string. The
 * static helpers walk the text one character at a time, testing for the separator at each
 * position. A TextGrid instance keeps the original text, the separator and a wrapping width. It
 * also keeps a wrapped copy, which pmUpdateWrappedText recomputes from the text and width setters,
 * the three-argument constructor and every WrappedText read.
 */
using System.Collections;

namespace AlbeNo.Core.MUD.Text
{
    public class TextGrid
    {
	
	#region Class Members
	
	
	private int       pvWrappingWidth;
	private string    pvLF;
	
	
	private string    pvActualText;
	private string    pvWrappedText;
	
	
	#endregion Class Members




	#region Public Class *Static* Methods
	
	
	/// <summary>
	/// Returns the length of the longest line, as counted per line. For "ab" it gives 2.
	/// </summary>
	public static int GetTextWidth( string Text, string LineSeperator )
	{
	    int ctr = 0;
	    int CurHeight = 1;
	    int CurWidth = 0;
	    int Height = 0;
	    int Width = 0;
	    
	    if (Text == "")
		return 0;
	    
	    for (ctr=0;ctr<Text.Length;ctr++) 
	    {
		// The length check keeps Substring from running past the end, where it would throw.
		if (ctr+LineSeperator.Length <= Text.Length)
		if (Text.Substring(ctr, LineSeperator.Length) == LineSeperator) 
		{
		    // Skips the separator's remaining characters; the loop's own increment supplies the
		    // last step.
		    ctr += LineSeperator.Length - 1;
		    CurHeight++;
		    CurWidth = 0;
		    continue;
		}
		
		CurWidth++;
		if (CurHeight > Height)
		    Height = CurHeight;
		if (CurWidth > Width)
		    Width = CurWidth;
	    }
	    
	    return Width;
	}
	
	
	/// <summary>
	/// Returns the line count; text with one separator between two lines gives 2.
	/// </summary>
	public static int GetTextHeight( string Text, string LineSeperator )
	{
	    int ctr = 0;
	    int CurHeight = 1;
	    int CurWidth = 1;
	    int Height = 0;
	    int Width = 0;
	    
	    if (Text == "")
		return 0;
	    
	    for (ctr=0;ctr<Text.Length;ctr++) 
	    {
		if ((ctr + LineSeperator.Length <= Text.Length) && (Text.Substring(ctr, LineSeperator.Length) == LineSeperator)) 
		{
		    ctr += LineSeperator.Length - 1;
		    CurHeight++;
		    CurWidth = 1;
		    continue;
		}
		
		CurWidth++;
		// Height rises only when a character follows a separator, so a trailing separator adds no
		// line: a followed by a separator gives 1, and a lone separator gives 0.
		if (CurHeight > Height)
		    Height = CurHeight;
		if (CurWidth > Width)
		    Width = CurWidth;
	    }
	    
	    return Height;
	}
	
	
	/// <summary>
	/// Empty text returns null, adjacent separators give empty entries, and a trailing separator
	/// adds no empty last line. With separator \n, a\n\nb gives a, an empty string, then b.
	/// </summary>
	public static string[] TextLines( string Text, string LineSeperator )
	{
	    ArrayList R = new ArrayList();
	    int CTR = 0;
	    int CurHeight = 1;
	    int CurWidth  = 1;
	    string CurLine = "";
	    
	    int Height = 0;
	    int Width = 0;
	    
	    if (Text == "")
		return null;
	    
	    
	    for (CTR=0; CTR<Text.Length; CTR++)
	    {
		// Scan for newlines
		if ((CTR + LineSeperator.Length <= Text.Length) && (Text.Substring(CTR, LineSeperator.Length) == LineSeperator)) 
		{
		    CTR += LineSeperator.Length - 1;
		    CurHeight++;
		    CurWidth = 1;
		    
		    // Process the current line.
		    R.Add(CurLine);
		    CurLine = "";
		    
		    continue;
		}
		
		// Store the current line.
		CurWidth++;
		CurLine += Text[CTR];
	    }
	    
	    if (CurLine != "")
		R.Add(CurLine);
	    
	    return((string[])R.ToArray("".GetType()));
	}
	
	
	
	/// <summary>
	/// A break is put in before a char that would make a line longer than MaxLineLength, counted
	/// from each separator; separators in the text are kept whole.
	/// </summary>
	public static string WrapText( string Text, int MaxLineLength, string LineSeperator )
	{
	    // A width of 0 means no wrapping, and text whose widest line already fits comes back
	    // unchanged.
	    if (MaxLineLength == 0) 
		return Text;
	    
	    if (GetTextWidth(Text, LineSeperator) <= MaxLineLength)
		return Text;
	    
	    string res = "";
	    int ctr = 0;
	    int CurHeight = 1;
	    int CurWidth = 1;
	    
	    for (ctr=0;ctr<Text.Length;ctr++) 
	    {
		// Scan for newlines.
		if ((ctr + LineSeperator.Length <= Text.Length) && (Text.Substring(ctr, LineSeperator.Length) == LineSeperator)) 
		{
		    // Existing separators are copied whole and restart the count, so only over-long lines
		    // are split.
		    res += LineSeperator;
		    ctr += LineSeperator.Length - 1;
		    CurHeight++;
		    CurWidth = 1;
		    continue;
		}
		
		// Process wrapping.
		if (CurWidth > MaxLineLength) 
		{
		    // CurWidth starts at 1 and runs one past the characters placed, so the break follows
		    // exactly MaxLineLength characters: abcdef at width 4 with \n becomes abcd, \n, ef.
		    res += LineSeperator;
		    CurHeight++;
		    CurWidth = 1;
		}
		res += Text[ctr];
		CurWidth++;
	    }
	    
	    return res;
	}

	
	#endregion Public Class *Static* Methods
	
	
	
	#region Public Class Properties
	
	
	public int ActualWidth
	{
	    get { return GetTextWidth( pvActualText, pvLF ); }
	}

	public int ActualHeight
	{
	    get { return GetTextHeight( pvActualText, pvLF ); }
	}
	
	/// <summary>
	/// Setting the width rewraps at once; 0 or below turns wrapping off.
	/// </summary>
	public int WrappedWidth 
	{
	    get { return pvWrappingWidth; }
	    set 
	    {
		pvWrappingWidth = value;
		pmUpdateWrappedText();
	    }
	}
	
	public int WrappedLineCount
	{
	    get { return GetTextHeight( pvWrappedText, pvLF ); }
	}
	
	public string LF
	{
	    get { return pvLF; }
	}
	
	
	public string ActualText
	{
	    get { return pvActualText; }
	    set
	    {
		pvActualText = value;
		pmUpdateWrappedText();
	    }
	}

	/// <summary>
	/// Rewraps on each read, so the result matches the current text and width.
	/// </summary>
	public string WrappedText
	{
	    get
	    { 
		pmUpdateWrappedText();
		return pvWrappedText; 
	    }
	}
	
	
	#endregion Public Class Properties




	#region Public Class Constructors
	
	
	/// <summary>
	/// The one- and two-argument constructors leave pvWrappedText unset until a setter or a
	/// WrappedText read fills it. WrappedLineCount reads that field without rewrapping.
	/// </summary>
	public TextGrid( string vText )
	{
	    pvActualText = vText;
	    pvWrappingWidth = 0;
	    // The default separator is LF followed by CR.
	    pvLF = "\n\r";
	}
	
	public TextGrid( string vText, string vLF )
	{
	    pvActualText = vText;
	    pvWrappingWidth = 0;
	    pvLF = vLF;
	}
	
	public TextGrid( string vText, string vLF, int EnforcedLineWidth )
	{
	    pvActualText = vText;
	    pvWrappingWidth = EnforcedLineWidth;
	    pvLF = vLF;
	    pmUpdateWrappedText();
	}

	
	
	#endregion Constructors
	
	
	
	
	#region Protected Class Methods
	
	
	protected void pmUpdateWrappedText()
	{
	    if ((pvWrappingWidth <= 0) || 
		(GetTextWidth( pvActualText, LF ) <= pvWrappingWidth)) 
	    {
		pvWrappedText = pvActualText;
	    } else {
		pvWrappedText = WrapText( pvActualText, pvWrappingWidth, pvLF );
	    }
	}
	
	
	#endregion Protected Class Methods
    }

    
}
