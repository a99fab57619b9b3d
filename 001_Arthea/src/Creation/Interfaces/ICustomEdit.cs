/*
 * Contract for values that handle an editor field's argument themselves.
 */
using System;

namespace Arthea.Creation.Interfaces
{
	interface ICustomEdit
	{
		void CustomEdit(Connections.Players.Player player, OlcField editor, String argument);
	}
}
