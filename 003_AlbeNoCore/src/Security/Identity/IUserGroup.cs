/*
 * Contract for a group with a name, a Guid and a HasUser membership test.
 */
using System;

namespace AlbeNo.Core.Security.Identity
{
    public interface IUserGroup
    {
	string UserName { get; }
	Guid UserGuid { get; }
	bool HasUser( IUserIdentity vUI );
    }
}
