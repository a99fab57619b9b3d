namespace Arthea.Classes
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Simple class to load and find classes.
    /// </summary>
    public static class ClassList
    {
        /// <summary>
        /// Stores all the classes.
        /// </summary>
        private static readonly List<Class> classes;

        /// <summary>
        /// Static ctor
        /// </summary>
        static ClassList()
        {
            // This runs once, on first use of ClassList. Each subclass of Class in this assembly
            // that has a public parameterless constructor gets one shared instance.
            classes = new List<Class>();

            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!type.IsSubclassOf(typeof(Class)))
                {
                   continue;
                }

                // invoke the default constructor to create a new instance of the class.
                ConstructorInfo ci = type.GetConstructor(Type.EmptyTypes);

                // Subclasses that only have constructors taking arguments are left out of the
                // list.
                if (ci == null)
                {
                    continue;
                }

                // Type.EmptyTypes is an empty array, which matches the zero parameters of the
                // constructor.
                classes.Add((Class)ci.Invoke(Type.EmptyTypes));
            }

            Log.Info("Initialized {0} classes.", classes.Count);
        }

        /// <summary>
        /// Find a class object by its name.
        /// </summary>
        /// <param name="name">The name of the class.</param>
        /// <returns>A <see cref="Class"/> object for the class name.</returns>
        public static Class FindName(Arthea.String name)
        {
            // When String's ! operator reports no name, this returns null without searching.
            if (!name)
            {
                return null;
            }

            // Returns the first match in reflection order. The comparison uses String's ==
            // operator.
            return classes.Find(@class => name == @class.Name);
        }

        /// <summary>
        /// Find a class object by its class type.
        /// </summary>
        /// <param name="type">The type of the class.</param>
        /// <returns>A <see cref="Class"/> object for the class type.</returns>
        public static Class FindType(Type type) 
        {
            // Only the exact runtime type matches. A subclass of the given type does not.
            return classes.Find(@class => @class.GetType() == type);
        }

        /// <summary>
        /// String representation of the classes table.
        /// </summary>
        /// <returns>A string of the classes.</returns>
        public static string ToString()
        {
            var sb = new StringBuilder();

            foreach (Class @class in classes)
            {
                // The name is left-aligned in 12 characters, e.g. "Magician    : Masters of spell
                // casting."
                sb.AppendFormat("{0,-12}: {1}", @class.Name, @class.Description);
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
