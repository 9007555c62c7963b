/*
 * Checks a condition once and runs exactly one of two branches, given either as Actions or as
 * ICommands. The branches are not null-checked, so the branch that is taken must be non-null.
 */
using System;
using WelbeVel.Common.Api;

namespace WelbeVel.Common.Impl
{
    /// <summary>
    /// ConditionResult.
    /// </summary>
    public class ConditionResult : IConditionResult
    {
        #region Constructors.

        public ConditionResult() { }

        #endregion

        #region Implemented methods of ConditionResult.

        public void Result(ICondition condition, Action isTrue, Action isFalse)
        {
            // Check is called once, so a condition that gives a different answer on each call is
            // still read only once per Result call.
            if (condition.Check())
            {
                isTrue();
            }
            else
            {
                isFalse();
            }
        }

        public void Result(ICondition condition, Api.ICommand isTrue, Api.ICommand isFalse)
        {
            if (condition.Check())
            {
                isTrue.Execute();
            }
            else
            {
                isFalse.Execute();
            }
        }

        #endregion
    }
}
