/*
 * Runs the small line-based script language of characters, rooms and items, with subclasses
 * supplying InterpretCommand for their own commands. Interpret splits the code text into lines,
 * tracks if/or/and/else/endif blocks in two per-call arrays, evaluates conditions through
 * CheckCondition, GetOperand, Operate and Compare, and expands $ codes in every other line with
 * ExpandArgs before handing it on. The static callLevel is shared by all scripts, so scripts whose
 * commands start other scripts count toward the same limit of five nested calls; each return path
 * lowers it again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Rooms;
using Arthea.Creation;
using Arthea.Scripts.Enums;
using Arthea.Scripts.Interfaces;
using Arthea.Util;

namespace Arthea.Scripts
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read the three subclasses wherever a Script is
    /// declared.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CharScript))]
    [XmlInclude(typeof(RoomScript))]
    [XmlInclude(typeof(ItemScript))]
    public abstract class Script
    {
        /// <summary>
        /// Per-level block states kept in nestedLevels: beginBlock once an if opens a level,
        /// endBlock after its condition is checked, inBlock for ordinary statements.
        /// </summary>
        private const Int32 beginBlock = 0;
        private const Int32 endBlock = -2;
        private const Int32 inBlock = -1;
        private const Int32 maxCallLevel = 5;
        private const Int32 maxNestedLevel = 12;
        /// <summary>
        /// Shared by every script, not per instance.
        /// </summary>
        private static Int32 callLevel = 0;
        private static readonly Dictionary<string, OperatorType> operators;
        private ScriptCode code;
        private string trigger;
        private TriggerType type;

        public Script(ScriptCode code, string trigger)
        {
            this.code = code;
            this.trigger = trigger;
        }

        static Script()
        {
            // Both "=" and "==" mean equality; an operator not in this table makes the dictionary
            // lookup throw, which Interpret reports as an invalid check.
            operators = new Dictionary<string, OperatorType>();
            operators.Add("<=", OperatorType.LessThanOrEqualTo);
            operators.Add("<", OperatorType.LessThan);
            operators.Add("==", OperatorType.EqualTo);
            operators.Add("=", OperatorType.EqualTo);
            operators.Add(">", OperatorType.GreaterThan);
            operators.Add(">=", OperatorType.GreaterThanOrEqualTo);
            operators.Add("!=", OperatorType.NotEqualTo);
        }

        public Script()
        { }

        public ScriptCode Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Trigger
        {
            get { return trigger; }
            set { trigger = value; }
        }

        public TriggerType Type
        {
            get { return type; }
            set { type = value; }
        }

        private static Object GetOperand(IScriptable from, BaseCharacter ch,
            string line, Object arg1, Object arg2)
        {
            Object operand;
            // A $ operand names a root object by its second letter: i the script's owner, n the
            // character, o arg1, p and t arg2. Any other letter, or a lone "$", throws.
            if (line[0] == '$')
            {
                switch (Char.ToLower(line[1]))
                {
                    case 'i':
                        operand = from;
                        break;
                    case 'n':
                        operand = ch;
                        break;
                    case 'o':
                        operand = arg1;
                        break;
                    case 'p':
                    case 't':
                        operand = arg2;
                        break;
                    default:
                        throw new Exception();
                }
                // The first part is the $ code itself; each later part is a member name read
                // through Olc on the current value, so "$n.Level" yields the character's Level.
                // Unknown names are skipped and leave the value as it was; a null value part way
                // throws.
                string[] members = line.Split(new Char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                for (Int32 i = 1; i < members.Length; i++)
                {
                    MemberInfo member = Olc.GetMember(operand.GetType(), members[i]);
                    if (member != null)
                    {
                        OlcField field = new OlcField(operand, member);
                        operand = field.Value;
                    }
                }
            }
            else
            {
                ConditionKeyword keyword;
                // A number is a literal as well; Enum.Parse would take it for a keyword's value.
                Double number;
                if (Double.TryParse(line, out number))
                {
                    // Example: "10" comes back as the text "10", not a number; Operate and Compare
                    // convert to text either way.
                    return line;
                }
                try
                {
                    keyword = (ConditionKeyword)Enum.Parse(typeof(ConditionKeyword), line, true);
                }
                catch
                {
                    // Anything that is neither a number nor a ConditionKeyword name, matched
                    // case-insensitively, is a literal string.
                    return line;
                }
                switch (keyword)
                {
                    case ConditionKeyword.Random:
                        // Random gives a fresh value from Randomizer.Next(1, 100) each time it is
                        // evaluated; any other keyword throws.
                        operand = Randomizer.Next(1, 100);
                        break;
                    default:
                        throw new Exception();
                }
            }
            return operand;
        }

        private Boolean CheckCondition(IScriptable from, BaseCharacter ch, String line, Object arg1, Object arg2)
        {
            // One argument tests the operand for non-null; three are left operand, operator and
            // right operand. Any other count logs and throws, which Interpret catches.
            string[] args = line.GetArgs();
            switch (args.Length)
            {
                case 1:
                    Object operand = GetOperand(from, ch, args[0], arg1, arg2);
                    return (operand != null);
                case 3:
                    OperatorType oper = operators[args[1]];
                    Object lvalue = GetOperand(from, ch, args[0], arg1, arg2);
                    Object rvalue = GetOperand(from, ch, args[2], arg1, arg2);
                    return Operate(lvalue, oper, rvalue);
                default:
                    Log.Bug("Invalid if check (script {0})", code.Id);
                    throw new Exception();
            }
        }

        private string ExpandArgs(IScriptable from, BaseCharacter ch,
            string format, Object arg1, Object arg2)
        {
            StringBuilder sb = new StringBuilder();
            CharEnumerator enumerator = format.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // A $ is followed by one code letter: lower case gives FirstArg of a name, upper
                // case the short description, so "$N waves" becomes "a lost soul waves" when the
                // character's ShortDescr is "a lost soul".
                if (enumerator.Current == '$')
                {
                    if (!enumerator.MoveNext())
                    {
                        // A $ at the very end of the text is dropped.
                        break;
                    }

                    switch (enumerator.Current)
                    {
                        case 'i':
                            sb.Append(new String(from.Name).FirstArg());
                            break;

                        case 'I':
                            sb.Append(from.ShortDescr);
                            break;

                        case 'n':
                            sb.Append(new String(ch.Name).FirstArg());
                            break;

                        case 'N':
                            sb.Append(ch.ShortDescr);
                            break;

                        case 't':
                            // t, o and p expand only when the argument has the expected type;
                            // otherwise they expand to nothing.
                            if (arg2 is BaseCharacter)
                            {
                                sb.Append(new String((arg2 as BaseCharacter).Name).FirstArg());
                            }
                            break;

                        case 'T':
                            if (arg2 is BaseCharacter)
                            {
                                sb.Append((arg2 as BaseCharacter).ShortDescr);
                            }
                            break;

                        case 'o':
                            if (arg1 is Item)
                            {
                                sb.Append(new String((arg1 as Item).Name).FirstArg());
                            }
                            break;

                        case 'O':
                            if (arg1 is Item)
                            {
                                sb.Append((arg1 as Item).ShortDescr);
                            }
                            break;

                        case 'p':
                            if (arg2 is Item)
                            {
                                sb.Append(new String((arg2 as Item).Name).FirstArg());
                            }
                            break;

                        case 'P':
                            if (arg2 is Item)
                            {
                                sb.Append((arg2 as Item).ShortDescr);
                            }
                            break;

                        case 'r':
                        case 'R':
                        case 'q':
                        case 'Q':
                        case 's':
                        case 'S':
                        default:
                            // Unsupported codes are logged and produce no text, and the rest of
                            // the line is still expanded.
                            Log.Bug("Bad argument ${0} (script {1}", enumerator.Current, code.Id);
                            break;
                    }
                    continue;
                }
                sb.Append(enumerator.Current);
                continue;
            }
            return sb.ToString();
        }

        private Boolean Operate(Object lvalue, OperatorType oper, Object rvalue)
        {
            switch (oper)
            {
                case OperatorType.EqualTo:
                    // Equality compares text, as ordering does.
                    return (Convert.ToString(lvalue) == Convert.ToString(rvalue));
                case OperatorType.NotEqualTo:
                    return (Convert.ToString(lvalue) != Convert.ToString(rvalue));
                case OperatorType.GreaterThan:
                    // Ordering compares numbers when both sides are numbers, else text.
                    return (Compare(lvalue, rvalue) > 0);
                case OperatorType.GreaterThanOrEqualTo:
                    return (Compare(lvalue, rvalue) >= 0);
                case OperatorType.LessThan:
                    return (Compare(lvalue, rvalue) < 0);
                case OperatorType.LessThanOrEqualTo:
                    return (Compare(lvalue, rvalue) <= 0);
                default:
                    Log.Bug("Unknown operator (script {0})", code.Id);
                    return false;
            }
        }

        private static Int32 Compare(Object lvalue, Object rvalue)
        {
            Double left, right;
            // Both sides are turned into text first; Convert.ToString of null gives an empty
            // string, which is no number, so null compares as text. Example: 9 and 10 compare as
            // numbers, 9 < 10, while as text "9" sorts after "10".
            if (Double.TryParse(Convert.ToString(lvalue), out left) && Double.TryParse(Convert.ToString(rvalue), out right))
            {
                return left.CompareTo(right);
            }
            return string.Compare(Convert.ToString(lvalue), Convert.ToString(rvalue));
        }

        protected abstract Boolean InterpretCommand(IScriptable from, String cmd, String argument);

        public void Interpret(IScriptable from, BaseCharacter ch, Object arg1, Object arg2)
        {
            // With no text nothing runs and callLevel is not touched.
            if (string.IsNullOrEmpty(code.Text))
            {
                return;
            }
            // Lines are split on Environment.NewLine with blank ones removed, so text with other
            // line endings stays one line.
            string[] lines = code.Text.Split(new string[] { Environment.NewLine },
                StringSplitOptions.RemoveEmptyEntries);
            Int32[] nestedLevels = new Int32[maxNestedLevel];
            Boolean[] condition = new Boolean[maxNestedLevel];
            Int32 level = 0;
            // Every level starts as inBlock with a true condition; condition[0] is never written
            // later, so top-level statements always run.
            for (Int32 i = 0; i < maxNestedLevel; i++)
            {
                nestedLevels[i] = inBlock;
                condition[i] = true;
            }
            // Checked before any line runs; every exit after this point lowers callLevel again.
            if (++callLevel > maxCallLevel)
            {
                Log.Bug("Script.Interpret: Max call level exceeded. (script {0})",
                    code.Id);
                callLevel--;
                return;
            }
            foreach (String line in lines)
            {
                // Lines starting with // are script comments and are skipped.
                if (line.Length > 1 && line.Substring(0, 2) == "//")
                {
                    continue;
                }
                String cmd = line.FirstArg();
                switch (cmd)
                {
                    case "if":
                        if (nestedLevels[level] == beginBlock)
                        {
                            Log.Bug("Script.Interpret: misplaced if statement (script {0})",
                                code.Id);
                            callLevel--;
                            return;
                        }
                        else
                        {
                            // Marks the enclosing level as an open if and steps into a new one;
                            // more than five levels of if stop the script, since depth is measured
                            // against maxCallLevel.
                            nestedLevels[level++] = beginBlock;
                            if (level > maxCallLevel)
                            {
                                Log.Bug("Script.Interpret: max call level exceeded (script {0})",
                                    code.Id);
                                callLevel--;
                                return;
                            }
                            // Inside a false block the condition is not evaluated and the new
                            // block is false, so its statements, else branch included, are
                            // skipped.
                            if ((level > 0) && !condition[level - 1])
                            {
                                condition[level] = false;
                                continue;
                            }
                            try
                            {
                                // The whole line goes to CheckCondition; a failed operand lookup
                                // or an unknown operator lands in the catch and ends the script.
                                condition[level] = CheckCondition(from, ch, line, arg1, arg2);
                            }
                            catch
                            {
                                Log.Bug("Script.Interpret: Invalid if check (script {0})",
                                    code.Id);
                                callLevel--;
                                return;
                            }
                            nestedLevels[level] = endBlock;
                        }
                        break;
                    case "or":
                        if ((level == 0) || (nestedLevels[level - 1] != beginBlock))
                        {
                            Log.Bug("Script.Interpret: or without if (script {0})",
                                code.Id);
                            break;
                        }
                        if ((level > 0) && !condition[level - 1])
                        {
                            continue;
                        }
                        try
                        {
                            // The new check sits left of ||, so it is evaluated even when the
                            // block is already true.
                            condition[level] = CheckCondition(from, ch, line, arg1, arg2) || condition[level];
                        }
                        catch
                        {
                            Log.Bug("Script.Interpret: Invalid or check (script {0})",
                                code.Id);
                            callLevel--;
                            return;
                        }
                        continue;

                    case "and":
                        if ((level == 0) || (nestedLevels[level - 1] != beginBlock))
                        {
                            Log.Bug("Script.Interpret: and without if (script {0})",
                                code.Id);
                            break;
                        }
                        if ((level > 0) && !condition[level - 1])
                        {
                            continue;
                        }
                        try
                        {
                            // Here && skips the new check once the block is already false.
                            condition[level] = condition[level] && CheckCondition(from, ch, line, arg1, arg2);
                        }
                        catch
                        {
                            Log.Bug("Script.Interpret: Invalid or check (script {0})",
                                code.Id);
                            callLevel--;
                            return;
                        }
                        continue;

                    case "endif":
                        if ((level == 0) || (nestedLevels[level - 1] != beginBlock))
                        {
                            Log.Bug("Script.Interpret: endif without if (script {0})",
                                code.Id);
                            break;
                        }
                        // Resets the inner level for the next if, steps back out, and marks the
                        // outer level endBlock so statements and further ifs there run normally.
                        condition[level] = true;
                        nestedLevels[level] = inBlock;
                        nestedLevels[--level] = endBlock;
                        continue;

                    case "else":
                        if ((level == 0) || (nestedLevels[level - 1] != beginBlock))
                        {
                            Log.Bug("Script.Interpret: else without if (script {0})",
                                code.Id);
                            break;
                        }
                        if ((level > 0) && !condition[level - 1])
                        {
                            continue;
                        }
                        else
                        {
                            nestedLevels[level] = inBlock;
                            // Flips the block's condition: a true if branch makes the else branch
                            // skipped, and the reverse.
                            condition[level] = (condition[level] ? false : true);
                            continue;
                        }

                    case "end":
                    case "break":
                        // end and break stop the script only where the current condition is true;
                        // inside a skipped branch they are ignored.
                        if (condition[level])
                        {
                            callLevel--;
                            return;
                        }
                        break;

                    default:
                        // Any other first word is a command, run at top level or in a true block;
                        // the whole line, with $ codes expanded, goes to the subclass's
                        // InterpretCommand, and a false return is logged as unknown.
                        if ((level == 0) || condition[level])
                        {
                            nestedLevels[level] = inBlock;
                            String args = ExpandArgs(from, ch, line, arg1, arg2);
                            if (!InterpretCommand(from, cmd, args))
                            {
                                Log.Bug("Unknown command '{0}' (script {1})", cmd,
                                    code.Id);
                            }
                        }
                        break;
                }
            }
            // Normal end of the text: lower the shared call level.
            callLevel--;
        }
    }
}
