/*
 * Bit flags for board access; Personal and Admin can be combined.
 */
using System;

namespace Arthea.Boards.Enums
{
    [Flags]
    public enum BoardPermissions
    {
        None = 0,
        Personal = 0x0001,
        Admin = 0x0002,
    }
}
