/*
 * Static helpers that report the name and version of the assembly holding this code, read again
 * through Assembly.GetExecutingAssembly on each access.
 */
using System;
using System.Reflection;

namespace AlbeNo.Core
{
    public class AssInfo
    {
        public static Assembly ThisAssembly
        {
            get { return Assembly.GetExecutingAssembly(); }
        }

        public static string AssembyName
        {
            get { return ThisAssembly.GetName().Name; }
        }

        public static Version AssemblyVersion
        {
            get { return ThisAssembly.GetName().Version; }
        }
    }
}
