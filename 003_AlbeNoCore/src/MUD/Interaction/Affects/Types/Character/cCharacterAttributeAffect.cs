/*
 * Represents one attribute change aimed at a character, created only through the static
 * ApplyPermanentAffect overloads, which return nothing. The private constructor stores every
 * setting, then hands the new object to its target when IsAffectApplicable accepts it. The target
 * later passes an attribute value to ApplyToValue, which combines it with the stored operand and
 * value. Both static paths fix the frequency to ApplyOnce and the duration to zero and never
 * choose AwaitExpiration, so CanExpire is false for these objects.
 */
using System;
using AlbeNo.Core.MUD.Entities.Common;


namespace AlbeNo.Core.MUD.Interaction.Affects.Types.Character
{
    public class cCharacterAttributeAffect : IAffect
    {


    #region Protected Class Members

	
	protected String pvOriginName;
	protected IAffectableObject pvTargetObject;
	
	protected eApplyFrequencyType pvAppFreqType;
	protected eAffectPermanence pvAffPermenance;
	
	protected TimeSpan pvApplyInterval;
	protected TimeSpan pvAffDuration;
	
	protected eAffectableAttributes pvAffAttr;
	protected eAffectOperands pvOperand;
	protected int pvValue;
	
	
	protected bool pvHasExpired;
	protected bool pvIsEnacted;
	
	
	#endregion Protected Class Members


	#region Component Events

	
	public event AffectEventHandler BeforeUpdate;
	public event AffectEventHandler AfterUpdate;
	public event AffectEventHandler OnExpiration;
	public event AffectEventHandler OnDisposal;
	
	
	#endregion Component Events
	

    #region Private Constructors

	
	private cCharacterAttributeAffect( ICharacter vTChar, String vOriginName, eAffectableAttributes vAttr, eAffectOperands vOperand,
					 int vValue, eAffectPermanence vPermanence, eApplyFrequencyType vAppFreqType, TimeSpan vDuration )
	{
	    pvHasExpired = false;
	    pvIsEnacted = false;
	    pvOriginName = vOriginName;
	    pvAffAttr = vAttr;
	    pvOperand = vOperand;
	    pvAppFreqType = vAppFreqType;
	    pvAffDuration = vDuration;
	    pvAffPermenance = vPermanence;
	    pvValue = vValue;
	    pvTargetObject = vTChar;
	    
	    // Fields are assigned first because IsAffectApplicable and ApplyAffect receive this object
	    // and may read them. If the target declines, nothing shown here keeps a reference to the
	    // object.
	    if (vTChar.IsAffectApplicable(this)) vTChar.ApplyAffect(this);
	}


	private cCharacterAttributeAffect()
	{
	}
	
	
	#endregion Private Constructors


	#region Public Static Methods


	public static void ApplyPermanentAffect(
		ICharacter vTChar, String vOriginName, eAffectableAttributes vAttr, int vAffValue, bool vStayResident, eAffectOperands vOperand)
	{
	    // True for vStayResident selects ApplyAndStayResident and false selects ApplyAndDispose;
	    // the new object is not kept here.
	    new cCharacterAttributeAffect(	vTChar, vOriginName, vAttr, vOperand, vAffValue, 
						(vStayResident ? 
					        	eAffectPermanence.ApplyAndStayResident :
					        	eAffectPermanence.ApplyAndDispose), eApplyFrequencyType.ApplyOnce,  TimeSpan.Zero );
	}


	public static void ApplyPermanentAffect(
		ICharacter vTChar, String vOriginName, eAffectableAttributes vAttr, int vNewValue, bool vStayResident)
	{
	    // Defaults the operand to AssignTo, so vNewValue replaces the attribute's value outright.
	    ApplyPermanentAffect( vTChar, vOriginName, vAttr, vNewValue, vStayResident, eAffectOperands.AssignTo);
	}
	
	
	#endregion Public Static Methods


	#region Public Class Properties


	public eAffectableAttributes AffectedAttribute { get { return pvAffAttr; } }
	public String OriginName { get { return pvOriginName; } }
	public ICharacter TargetCharacter { get { return ((ICharacter)pvTargetObject); } }
	public eApplyFrequencyType ApplyFreqType { get { return pvAppFreqType; } }
	public eAffectPermanence Permenance { get { return pvAffPermenance; } }
	public TimeSpan ApplyInterval { get { return pvApplyInterval; } }
	public TimeSpan Duration { get { return pvAffDuration; } }
	public eAffectOperands Operand { get { return pvOperand; } }
	public int Value { get { return pvValue; } }
	public bool HasExpired { get { return pvHasExpired; } }
	public bool IsEnacted { get { return pvIsEnacted; } }


	#endregion


	#region Public Class Methods

		
	/// <summary>
	/// Expects a boxed int and returns a boxed int. With a stored value of 3 and input 10: Add
	/// gives 13, Subtract 7, MultiplyBy 30, DivideBy 3 by integer division, and AssignTo gives 3
	/// whatever the input. DivideBy with a stored 0 throws DivideByZeroException. A non-int input
	/// throws InvalidCastException under every operand but AssignTo.
	/// </summary>
	object IAffect.ApplyToValue( object vVal ) 
	{
	    switch (pvOperand) 
	    {
		case eAffectOperands.Add        : return ( (int)vVal + pvValue );
		case eAffectOperands.AssignTo   : return pvValue;
		case eAffectOperands.DivideBy   : return ( (int)vVal / pvValue );
		case eAffectOperands.Subtract   : return ( (int)vVal - pvValue );
		case  eAffectOperands.MultiplyBy: return ( (int)vVal * pvValue );
	    }
	    
	    // Reached only for a byte value outside the five named operands.
	    return null;
	}
	
	string IAffect.OriginName { get { return pvOriginName; } }
	IAffectableObject IAffect.AffectedObject { get { return pvTargetObject; } }


	bool IAffect.CanExpire { get { return (pvAffPermenance == eAffectPermanence.AwaitExpiration); } }
	bool IAffect.HasExpired { get { return pvHasExpired; } }
	/// <summary>
	/// Writable only through the IAffect view; the public IsEnacted property is read-only.
	/// </summary>
	bool IAffect.IsEnacted { get { return pvIsEnacted; } set { pvIsEnacted = value; } }
	bool IAffect.CanConcatenateWith( IAffect Aff ) { return false; }
	bool IAffect.ConcatenateWith( IAffect Aff ) { return false; }
	void IAffect.Update( TimeSpan ElapsedTime ) {}
	void IAffect.Update() {}

	#endregion Public Class Methods

    }
}
