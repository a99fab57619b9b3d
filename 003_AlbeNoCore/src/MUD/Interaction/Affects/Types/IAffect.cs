/*
 * Contracts for the affect model used by cCharacterAttributeAffect and ICharacter. An IAffect
 * reports its origin, target and expiry, transforms a value through ApplyToValue and declares four
 * events. An IAffectableObject updates, checks, applies and lists its affects.
 */
using System;
using System.Collections;

namespace AlbeNo.Core.MUD.Interaction.Affects.Types
{
    public delegate void AffectEventHandler( IAffect Aff );


    public interface IAffect
    {
	string OriginName { get; }
	IAffectableObject AffectedObject { get; }
	bool CanExpire { get; }
	bool HasExpired { get; }
	bool IsEnacted { get; set; }

	bool CanConcatenateWith( IAffect Aff );
	bool ConcatenateWith( IAffect Aff );
	void Update( TimeSpan ElapsedTime );
	void Update();
	object ApplyToValue( object vVal );

	event AffectEventHandler BeforeUpdate;
	event AffectEventHandler AfterUpdate;
	event AffectEventHandler OnExpiration;
	event AffectEventHandler OnDisposal;
    }


    public interface IAffectableObject
    {
	void UpdateAffects();
	void UpdateAffects( TimeSpan ElapsedTime );
	bool IsAffectApplicable( IAffect Aff );
	void ApplyAffect( IAffect Aff );

	ArrayList AffectList { get; }
    }
}
