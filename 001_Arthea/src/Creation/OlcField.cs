using System;
using System.Reflection;

using Arthea.Connections.Players;
using Arthea.Creation.Attributes;
using Arthea.Creation.Interfaces;

namespace Arthea.Creation
{
    /// <summary>
    /// One member of an edited object, read and written through reflection.
    /// </summary>
    public class OlcField
    {
        #region Constructors

        public OlcField(object obj, MemberInfo member)
        {
            this.obj = obj;
            this.member = member;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The object the member belongs to.
        /// </summary>
        public object BaseObj
        {
            get { return obj; }
        }

        public string Name
        {
            get { return member.Name; }
        }

        public object Value
        {
            get
            {
                if (member is PropertyInfo)
                {
                    return (member as PropertyInfo).GetValue(obj, null);
                }
                return (member as FieldInfo).GetValue(obj);
            }
            set
            {
                if (member is PropertyInfo)
                {
                    (member as PropertyInfo).SetValue(obj, value, null);
                }
                else
                {
                    (member as FieldInfo).SetValue(obj, value);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Edits the member: a [CustomEdit] member goes to the named static method of its declaring
        /// class, an ICustomEdit value edits itself, anything else is set from the argument.
        /// </summary>
        public void Edit(Player player, String argument)
        {
            if (member == null)
            {
                player.WriteLine("No such field.");
                return;
            }
            object[] attrs = member.GetCustomAttributes(typeof(CustomEditAttribute), true);
            if (attrs.Length > 0)
            {
                MethodInfo method = member.DeclaringType.GetMethod(((CustomEditAttribute)attrs[0]).Method,
                    BindingFlags.Public | BindingFlags.Static);
                method.Invoke(null, new object[] { player, this, argument });
                return;
            }
            Type type = member is PropertyInfo ? (member as PropertyInfo).PropertyType : (member as FieldInfo).FieldType;
            // An empty ICustomEdit member (a creature's shop) is created on its first edit.
            if (Value == null && typeof(ICustomEdit).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                Value = Activator.CreateInstance(type);
            }
            if (Value is ICustomEdit)
            {
                (Value as ICustomEdit).CustomEdit(player, this, argument);
                return;
            }
            try
            {
                if (Value is Flag)
                {
                    // A flag toggles the bit named by one of its type's constants.
                    FieldInfo bit = Value.GetType().GetField(argument, BindingFlags.Public | BindingFlags.Static
                        | BindingFlags.FlattenHierarchy | BindingFlags.IgnoreCase);
                    (Value as Flag).Toggle((ulong)bit.GetValue(null));
                }
                else if (type.IsEnum)
                {
                    Value = Enum.Parse(type, argument, true);
                }
                else
                {
                    Value = Convert.ChangeType((string)argument, type);
                }
                player.WriteLine("{0} set to {1}.", Name, Value);
            }
            catch
            {
                player.WriteLine("That is not a valid value for {0}.", Name);
            }
        }
        #endregion

        #region Fields
        private readonly MemberInfo member;
        private readonly object obj;
        #endregion
    }
}
