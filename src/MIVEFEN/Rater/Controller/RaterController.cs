/*
 * Defines comparison operators and a contract for conditions that can be checked and described for
 * debugging.
 */
using UnityEngine;

namespace MIVEFEN.Rater.Controller
{
    public enum ConditionOperator
    {
        Equal,
        NotEqual,
        LessThan,
        LEqualThan,
        GreaterThan,
        GEqualThan
    }

    public interface ICondition
    {
        bool IsSatisfied();

        string GetDebugString();
    }
}
