/*
 * Names a player character by a stored name and can optionally attach to the live object,
 * listening to its OnNameChange so the stored name follows SetName. Matching is by trimmed,
 * case-insensitive name, whether or not the reference is attached.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.Sockets;

namespace AlbeNo.Core.MUD.Entities.PC
{
	/// <summary>
	/// Summary description for cPlayerCharacterRef.
	/// </summary>
	public class cPlayerCharacterRef
	{
		private string pvPlayerName;
		private cPlayerCharacter pvPlayer = null;

		/// <summary>
		/// Requires an attached player; otherwise pvPlayer is null and this throws. It keeps the
		/// current name for later matching.
		/// </summary>
		public void Detach()
		{
			pvPlayerName = pvPlayer.Name;
			pvPlayer.OnNameChange -= new PCNameChangeEventHandler(pmTargetNameChange);
			pvPlayer = null;
		}

		public void Attach(cPlayerCharacter vPlayer)
		{
			// Attaches only when the names match. If a different player is already attached, the
			// reference stays as it is.
			if(vPlayer.Name.Trim().ToLower() == pvPlayerName.Trim().ToLower())
			{
				if(pvPlayer == null)
				{
					pvPlayer = vPlayer;
					pvPlayer.OnNameChange += new PCNameChangeEventHandler(pmTargetNameChange);
					pvPlayerName = vPlayer.Name;
				}
				else
				{
					if(pvPlayer == vPlayer)
					{
						// already attached, so do nothing
					}
					else
					{
						if(vPlayer.Name.Trim().ToLower() == pvPlayerName.Trim().ToLower() && vPlayer != pvPlayer)
						{
							// it is a desired target, but will conflict with something already attached,
							// so do nothing and leave the reference attached to the other cPlayerCharacter.
						}
					}
				}
			}
		}

		#region "Interface implementation for CPlayerCharacterRef" 

		public static implicit operator cPlayerCharacter(cPlayerCharacterRef cPRR)
		{
			return cPRR.Obj;
		}

		public static implicit operator cPlayerCharacterRef(cPlayerCharacter cPR)
		{
			return cPR.CreateReference();
		}

		public cPlayerCharacterRef(string vPlayerName)
		{
			pvPlayerName = vPlayerName;
		}

		public cPlayerCharacterRef(cPlayerCharacter vPlayer)
		{
			pvPlayer = vPlayer;
			pvPlayer.OnNameChange += new PCNameChangeEventHandler(pmTargetNameChange);
			pvPlayerName = pvPlayer.Name;
		}

		public cPlayerCharacter Obj { get { return pvPlayer; } }

		public bool IsReferenceTo(cPlayerCharacter vPlayer)
		{
			// This can rebuild the player's cached reference. For example, "Alice" matches " alice
			// ".
			if(vPlayer.CreateReference().Name.Trim().ToLower() == this.Name.Trim().ToLower())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool IsReferenceTo(cPlayerCharacterRef vPlayerRef)
		{
			if(vPlayerRef.Name.Trim().ToLower() ==  this.Name.Trim().ToLower())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Prefers the stored name, falls back to the attached player's name, and gives "" when
		/// neither is set.
		/// </summary>
		public string Name { get { if(pvPlayerName != null & pvPlayerName != "") return pvPlayerName; else if(pvPlayer != null) return pvPlayer.Name; else  return "";}}

		#endregion

		#region "Callbacks into the actual cPlayerCharacter Objects"

		private void pmTargetNameChange(cPlayerCharacter vPlayer)
		{
			pvPlayerName = vPlayer.Name;
		}

		#endregion
	}
}
