/*
 * Declares script trigger kinds; Act is the only one.
 */
namespace Arthea.Scripts.Enums
{
    public enum TriggerType
    {
        Act,
    }
}
