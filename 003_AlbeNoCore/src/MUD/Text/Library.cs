/*
 * Static text helpers in C-library style: character tests, digit parsing, CR and LF constants, and
 * repetition. Conversion between strings, chars and bytes maps each char to the byte with the same
 * code. It also formats an IPEndPoint as a bracketed host and port.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace AlbeNo.Core.MUD.Text
{
    public class Library
    {
    #region Public Class *Static* Methods

        /// <summary>
        /// Loopback addresses print as [localhost:port]; any other address prints as its text, then
        /// a colon and the port.
        /// </summary>
        public static string IPEndPointToString( IPEndPoint IPEP ) 
        {
            string res = "";
            res += "[";
            if (IPAddress.IsLoopback(IPEP.Address))
        	res += "localhost";
            else
        	res += IPEP.Address;
            res += ":";
            res += IPEP.Port;
            res += "]";
            return res;
        }

        /// <summary>
        /// Convert.ToByte on a char throws OverflowException for codes above 255, so only text with
        /// char codes 0 to 255 converts, one byte per char.
        /// </summary>
        public static byte[] ToByteArray(string s) 
        {
            char[] ca = s.ToCharArray();
            byte[] ba = new byte[ca.Length];
            int ctr=0;
            for(ctr=0;ctr<ca.Length;ctr++) 
            {
        	ba[ctr] = Convert.ToByte(ca[ctr]);
            }
            return ba;
        }
        
        
        /// <summary>
        /// A count of zero or below returns an empty string.
        /// </summary>
        public static string RepeatString( string vStr, int vCount ) 
        {
            int ctr=0;
            string res="";
            for (ctr=0;ctr<vCount;ctr++)
        	res += vStr;
            return res;
        }

        /// <summary>
        /// Works like RepeatString for a single char; a count of zero or below gives an empty
        /// array.
        /// </summary>
        public static char[] RepeatChar( char vChar, int vCount ) 
        {
            int ctr=0;
            string res="";
            for (ctr=0;ctr<vCount;ctr++)
        	res += vChar;
            return res.ToCharArray();
        }
        
        public static byte[] ToByteArray(char[] ca) 
        {
            byte[] ba = new byte[ca.Length];
            int ctr=0;
            for(ctr=0;ctr<ca.Length;ctr++) 
            {
        	ba[ctr] = Convert.ToByte(ca[ctr]);
            }
            return ba;
        }

        /// <summary>
        /// Each byte becomes the char with the same code, so ToString(ToByteArray(s)) returns s
        /// whenever every char of s is below 256.
        /// </summary>
        public static char[] ToCharArray(byte[] ba) 
        {
            char[] ca = new char[ba.Length];
            int ctr=0;
            for(ctr=0;ctr<ba.Length;ctr++) 
            {
        	ca[ctr] = Convert.ToChar(ba[ctr]);
            }
            return ca;
        }

        public static string ToString(byte[] ba) 
        {
            return new string(ToCharArray(ba));
        }

        public static char CR
        {
            get { return '\r'; }
        }
        
        public static char LF 
        {
            get { return '\n'; }
        }
        
        public static string CRLF
        {
            get { return CR.ToString() + LF.ToString(); }
        }

        /// <summary>
        /// Tab, LF, VT, FF, CR (9 to 13) and space count as whitespace.
        /// </summary>
        public static bool isspace( char c ) 
        {
            if (((c >= 9) && (c <= 13)) || (c == 32))
        	return true;
            else
        	return false;
        }

        /// <summary>
        /// Null, zero length, or a NUL first char all count as empty, so a C-style buffer that
        /// starts with NUL reads as empty.
        /// </summary>
        public static bool StringIsEmpty( char[] ca ) 
        {
            if (ca == null) return true;
            return ((ca.Length == 0) || (ca[0] == '\x00'));
        }

        /// <summary>
        /// Calling ToCharArray on a null string throws NullReferenceException, so unlike the array
        /// overload this one does not treat null as empty.
        /// </summary>
        public static bool StringIsEmpty( string str ) 
        {
            return StringIsEmpty(str.ToCharArray());
        }
        
        public static uint strlen( string s ) 
        {
            return ((uint)s.Length);
        }
        
        public static uint strlen( char[] s ) 
        {
            return ((uint)s.Length);
        }

        /// <summary>
        /// Only the ASCII letters A to Z and a to z count.
        /// </summary>
        public static bool isalpha( char c ) 
        {
            if (isupper(c) || islower(c))
        	return true;
            else
        	return false;
        }

        public static bool isupper( char c ) 
        {
            if ((c >= 'A') && (c <= 'Z'))
        	return true;
            else
        	return false;
        }

        public static bool islower( char c ) 
        {
            if ((c >= 'a') && (c <= 'z'))
        	return true;
            else
        	return false;
        }
        
        /// <summary>
        /// Int32.Parse throws FormatException for text that is not an integer and OverflowException
        /// outside the int range.
        /// </summary>
        public static int atoi( string str ) 
        {
            return Int32.Parse(str);
        }
        
        public static int atoi( char[] str ) 
        {
            return (atoi(new string(str)));
        }

        /// <summary>
        /// Returns the digit's value from 0 to 9; any non-digit yields 0, the same as the digit 0.
        /// </summary>
        public static int atoi( char c ) 
        {
            if (isdigit(c))
        	return Int32.Parse("" + c);
            else
        	return 0;
        }

        /// <summary>
        /// Only the ASCII characters '0' to '9' return true.
        /// </summary>
        public static bool isdigit( char c ) 
        {
            if (isspace(c)) 
        	return false;
            else if (c == '0') 
        	return true;
            else if (c == '1') 
        	return true;
            else if (c == '2') 
        	return true;
            else if (c == '3') 
        	return true;
            else if (c == '4') 
        	return true;
            else if (c == '5') 
        	return true;
            else if (c == '6') 
        	return true;
            else if (c == '7') 
        	return true;
            else if (c == '8') 
        	return true;
            else if (c == '9') 
        	return true;
            else
        	return false;
        }


    #endregion Public Class *Static* Methods
    }
}
