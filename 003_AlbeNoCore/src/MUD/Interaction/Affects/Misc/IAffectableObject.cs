/*
 * Contracts for an affect model in the Misc namespace, separate from the same-named
 * IAffectableObject in Affects.Types. An affectable object here is disposable, keeps an ArrayList
 * of affects, exposes base and current values typed as object, and lets expired affects be listed
 * and cleared. An affect base clones itself, makes default instances and reports what its
 * instances can do. Each instance points back to its parent base. Two enums name permanence modes
 * for permanent and temporary bases.
 */
using System;
using System.Collections;


namespace AlbeNo.Core.MUD.Interaction.Affects.Misc
{
    public interface IAffectableObject : IDisposable
    {
	ArrayList AffectList { 
		get; 
	}

        object BaseValue { 
        	get; 
        }

        object CurrentValue { 
        	get; 
        }
        
	void ApplyAffect( IBaseAffectBase AffectBase );
        void ApplyAffect( IBaseAffectInstance AffectInstance );
        
        void RemoveAffect( IBaseAffectInstance AffectInstance );
        
        ArrayList ExpiredAffects { get; }
        
    	bool HasExpiredAffects { get; }
    	
    	void ClearExpiredAffects();

    }

    public interface IBaseAffectBase
    {
	
	IBaseAffectBase     Clone();
	IBaseAffectInstance CreateDefaultInstance();
        
        bool CanApplyTo( IBaseAffectBase AffB );
        bool CanApplyTo( IBaseAffectInstance AffI );
        
        bool InstanceCanExpire { get; }
        
        bool InstanceIsAffectable { get; }
        
        bool InstanceIsReversible { get; }
        
    }

    public interface IBaseAffectInstance 
    {
	
	IBaseAffectBase ParentAffect { get; }
        
        bool HasExpired { get; }
        
    }

    public interface IPermanentAffectBase : IBaseAffectBase
    {

    	ePermanentAffectPermenance Permenance { get; }
    	
    }

    /// <summary>
    /// Unlike IPermanentAffectBase, this interface does not derive from IBaseAffectBase.
    /// </summary>
    public interface ITemporaryAffectBase
    {
    
    	eTemporaryAffectPermenance Permanence { get; }
    	
    }


    public enum ePermanentAffectPermenance 
    {
	AffectAndStayResident=0,
	AffectAndDispose
    }


    public enum eTemporaryAffectPermenance 
    {
	HitThenExpire=0,
	GradualChange
    }
}
