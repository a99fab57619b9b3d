/*
 * Contract for text kept in several TextFormatType renderings at once: per-format get and set, a
 * check of which formats hold text, a native format with its text, and Clear.
 */
using System;
using System.Collections;

namespace AlbeNo.Core.MUD.Text
{
    public interface IMultiFormattedText : IDisposable, ICloneable
    {
	bool SupportsFormat( TextFormatType vFrmtType );
	
	string GetInFormat( TextFormatType vFrmtType );
	void SetInFormat( TextFormatType vFrmtType, string vVal );
	void Set( ISingleFormattedText vFmtdTxt );
	
	TextFormatType NativeFormat
	{
	    get;
	}

	string NativeText
	{
	    get;
	}
	
    	ArrayList SupportedFormats {
    	    get;
    	}
    	
    	int SupportedFormatsCount {
    	    get;
    	}

	void Clear();

    }
    
}
