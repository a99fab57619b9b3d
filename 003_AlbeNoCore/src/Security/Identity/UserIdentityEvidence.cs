/*
 * Holds a user name, Guid and password as supplied, and compares two instances on all three
 * fields. The == and != operators and both instance Equals overloads route to the static Equals.
 * HashedPassword computes a SHA-256 digest of the password bytes on each read.
 */
using System;
using System.Security.Cryptography;
using AlbeNo.Core.MUD.Text;

namespace AlbeNo.Core.Security.Identity
{
    public sealed class UserIdentityEvidence : IUserIdentityEvidence
    {
	private string pvUserName;
	private string pvPassword;
	private Guid   pvUserGuid;


	public UserIdentityEvidence( string vUserName, Guid vUserGuid, string vPassword )
	{
	    pvUserName = vUserName;
	    pvUserGuid = vUserGuid;
	    pvPassword = vPassword;
	}


	public string UserName
	{
	    get { return pvUserName; }
	}

	public Guid UserGuid
	{
	    get { return pvUserGuid; }
	}

	public string HashedPassword
	{
	    get
	    {
		string res = "";
		SHA256Managed T_SHA = new SHA256Managed();
		// Each password char must be below 256 for ToByteArray to succeed. The 32 digest bytes
		// come back as a 32-char string, one char per byte code.
		res = Library.ToString( T_SHA.ComputeHash( Library.ToByteArray( pvPassword ) ) );
		T_SHA = null;
		return res;
	    }
	}


	public bool Equals( UserIdentityEvidence vUIE2 )
	{
	    return Equals( this, vUIE2 );
	}

	public bool Equals( IUserIdentityEvidence vUIE2 )
	{
	    // A null argument and other implementations never compare equal.
	    if (vUIE2 is UserIdentityEvidence)
		return this.Equals( (UserIdentityEvidence)vUIE2 );
	    else
		return false;
	}

	/// <summary>
	/// A null equals only another null.
	/// </summary>
	public static bool Equals( UserIdentityEvidence vUIE1, UserIdentityEvidence vUIE2 )
	{
	    if (((object)vUIE1 == null) || ((object)vUIE2 == null))
		return ((object)vUIE1 == (object)vUIE2);
	    // All three fields must match, and strings compare by ordinal content.
	    if ((vUIE1.pvUserName == vUIE2.pvUserName) &&
		(vUIE1.pvPassword == vUIE2.pvPassword) &&
		(vUIE1.pvUserGuid == vUIE2.pvUserGuid))
		return true;
	    else
		return false;
	}

	/// <summary>
	/// The operator goes through the static Equals, so comparing with null gives true only for a
	/// null.
	/// </summary>
	public static bool operator ==( UserIdentityEvidence vUIE1, UserIdentityEvidence vUIE2 )
	{
	    return Equals( vUIE1, vUIE2 );
	}

	public static bool operator !=( UserIdentityEvidence vUIE1, UserIdentityEvidence vUIE2 )
	{
	    return !Equals( vUIE1, vUIE2 );
	}
    }
}
