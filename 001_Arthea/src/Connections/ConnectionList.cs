using System.Collections.Generic;

namespace Arthea.Connections {
	/// <summary>
	/// The open links; the server adds each accepted one and removes it once closed.
	/// </summary>
	public class ConnectionList : List<Connection> {
	}
}
