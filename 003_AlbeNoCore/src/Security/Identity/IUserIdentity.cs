/*
 * Describes a user identity, known by name and GUID, that decides whether given evidence proves
 * it.
 */
using System;

namespace AlbeNo.Core.Security.Identity {
  public interface IUserIdentity {
    String UserName {get;}
    Guid UserGuid {get;}

    Boolean IsProvenBy(IUserIdentityEvidence vUIE);
  }
}
