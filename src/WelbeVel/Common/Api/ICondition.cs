using System;

namespace WelbeVel.Common.Api
{
    /// <summary>
    /// A condition that can be checked.
    /// </summary>
    public interface ICondition
    {
        bool Check();
    }

    /// <summary>
    /// A builder that produces a condition.
    /// </summary>
    public interface IBuilder
    {
        ICondition Build();
    }

    /// <summary>
    /// An action that can be run.
    /// </summary>
    public interface ICommand
    {
        void Execute();
    }

    /// <summary>
    /// Runs one of two branches depending on a condition.
    /// </summary>
    public interface IConditionResult
    {
        void Result(ICondition condition, Action isTrue, Action isFalse);
        void Result(ICondition condition, ICommand isTrue, ICommand isFalse);
    }
}
