/*
 * Describes evidence naming a user by name and GUID, which can be compared with other evidence.
 */
using System;

namespace AlbeNo.Core.Security.Identity {
  public interface IUserIdentityEvidence {
    String UserName {get;}
    Guid UserGuid {get;}

    Boolean Equals(IUserIdentityEvidence vUIE);
  }
}
