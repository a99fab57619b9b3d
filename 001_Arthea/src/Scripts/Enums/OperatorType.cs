/*
 * Lists the six comparison operators of the scripting system.
 */
namespace Arthea.Scripts.Enums
{
    public enum OperatorType
    {
        GreaterThan,
        LessThan,
        EqualTo,
        NotEqualTo,
        GreaterThanOrEqualTo,
        LessThanOrEqualTo,
    }
}
