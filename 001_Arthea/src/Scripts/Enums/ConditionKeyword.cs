/*
 * Declares script condition keywords; Random is the only member.
 */
using System;

namespace Arthea.Scripts.Enums
{
    public enum ConditionKeyword
    {
        Random,
    }
}
