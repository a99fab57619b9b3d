/*
 * Stores an admin's granted rights as unique lowercase strings, mixing names from the Powers enum
 * with names of admin-level commands. Editors add entries through CustomEdit, which tries the
 * argument as a Powers name first and falls back to a command lookup; the indexers answer
 * membership checks, and ToString gives a comma-separated list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Arthea.Connections.Players
{
    public enum Powers
    {
        Save,
        HolyLight,
        BugNet,
    }

    public class AdminPowers: Collections.UniqueList<string>, Creation.Interfaces.ICustomEdit
    {
        #region ICustomEdit Members

        public void CustomEdit(Player player, Creation.OlcField editor, String argument)
        {
            try
            {
                // Parsing ignores case and also accepts a number, so "1" yields HolyLight; any
                // unknown name throws and is handled by the command lookup below.
                Powers power = (Powers)Enum.Parse(typeof(Powers), argument, true);
                Add(power);
                player.WriteLine("{0}: {1} set.", editor.Name, power);
            }
            catch
            {
                Commands.Command cmd = Commands.CommandList.FindName(argument);
                // Only commands whose level equals the admin level can be granted; otherwise the
                // valid powers are listed.
                if (cmd == null || cmd.Level != Globals.Levels.Admin)
                {
                    player.WriteLine("That is not an admin command.");
                    Commands.Admin.GrantCommand.ValidPowers(player);
                }
                else
                {
                    Add(cmd);
                    player.WriteLine("{0}: {1} set.", editor.Name, cmd);
                }
            }
        }

        #endregion

        public bool this[Powers power]
        {
            get
            {
                // Add stores names lowercased, so HolyLight is checked as "holylight".
                return Contains(power.ToString().ToLower());
            }
        }

        public bool this[Commands.Command cmd]
        {
            get
            {
                return Contains(cmd.Name);
            }
        }

        public void Add(Powers power)
        {
            Add(power.ToString().ToLower());
        }

        public void Add(Commands.Command cmd)
        {
            Add(cmd.Name.ToLower());
        }

        public bool Remove(Powers power)
        {
            return Remove(power.ToString().ToLower());
        }

        public bool Remove(Commands.Command cmd)
        {
            return Remove(cmd.Name.ToLower());
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string i in this)
            {
                sb.Append(i);
                sb.Append(",");
            }

            // Removes the trailing comma; an empty list gives an empty string.
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }
    }
}
