namespace Arthea
{
    /// <summary>
    /// Server settings kept in etc/config.xml.
    /// </summary>
    public class ServerConfig
    {
        private ushort port = 4000;
        private bool adminLock;

        /// <summary>
        /// The port players connect to.
        /// </summary>
        public ushort Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// When set, only admins may log in.
        /// </summary>
        public bool AdminLock
        {
            get { return adminLock; }
            set { adminLock = value; }
        }
    }
}
