namespace Arthea.Connections.Enums
{
	///<summary>Connection states a player progresses through upon login.</summary>
	public enum ConnectionState
	{
		///<value>Awaiting user input for character name.</value>
		EnterName,
		///<value>Awaiting character creation confirmation.</value>
		ConfirmNewName,
		///<value>Awaiting character password.</value>
		EnterPassword,
		///<value>Awaiting new character password.</value>
		EnterNewPassword,
		///<value>Awaiting new character password confirmation.</value>
		ConfirmNewPassword,
		///<value>Awaiting user input to roll stats.</value>
		RollStats,
		///<value>Awaiting user input to choose character class.</value>
		GetClass,
		///<value>Awaiting user input to choose character race.</value>
		GetRace,
		/// <summary>
		/// Sits between the creation states and ReadMOTD, in the login order the summary describes.
		/// </summary>
		ConfirmReconnect,
		///<value>Awaiting user verification the MOTD has been read.</value>
		ReadMOTD,
		///<value>Awaiting user input on who to write a note to.</value>
		NoteTo,
		///<value>Awaiting user input on writing a note subject.</value>
		NoteSubject,
		///<value>Awaiting user input on writing a note text.</value>
		NoteText,
		///<value>Awaiting confirmation to send the note.</value>
		NoteConfirm,
		///<value>The game has begun the playing state.</value>
		Playing,
		///<value>The player is being disconnected.</value>
		Disconnected,
	};
}
