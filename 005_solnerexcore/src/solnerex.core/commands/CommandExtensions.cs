using System;
using System.Collections;
using UnityEngine;

namespace solnerex.core.commands
{
    /// The chaining of commands: each runs what it names, in order, and branches on the outcome as its name says.
    public static class CommandExtensions
    {
        /// The routine as a command (itself when it is one).
        public static Command AsCommand(this IEnumerator routine)
        {
            return routine as Command ?? new RoutineCommand(routine);
        }

        /// Runs the routine, then the next one.
        public static Command Then(this IEnumerator first, IEnumerator next)
        {
            return sequence(first, _ => true, _ => next).AsCommand();
        }

        /// Runs the routine, then the others side by side, ending when all have ended.
        public static Command ThenParallel(this IEnumerator first, params IEnumerator[] next)
        {
            return first.Then(new ExecuteParallel(next));
        }

        /// Runs the routine, then the action.
        public static Command Then(this IEnumerator first, Action next)
        {
            return sequence(first, _ => true, _ => run(next)).AsCommand();
        }

        /// Runs the command, then the action with it.
        public static Command Then<T>(this T first, Action<T> next) where T : IEnumerator
        {
            return sequence(first, _ => true, done => run(() => next(done))).AsCommand();
        }

        /// Runs the command, then the routine it leads to.
        public static Command Then<T>(this T first, Func<T, IEnumerator> next) where T : IEnumerator
        {
            return sequence(first, _ => true, next).AsCommand();
        }

        /// Runs the command, then the next routine when the condition holds of it.
        public static Command Then<T>(this T first, Func<T, bool> condition, IEnumerator next) where T : IEnumerator
        {
            return sequence(first, condition, _ => next).AsCommand();
        }

        /// Runs the command, then the action when the condition holds of it.
        public static Command Then<T>(this T first, Func<T, bool> condition, Action next) where T : IEnumerator
        {
            return sequence(first, condition, _ => run(next)).AsCommand();
        }

        /// Runs the command, then the routine it leads to when the condition holds of it.
        public static Command Then<T>(this T first, Func<T, bool> condition, Func<T, IEnumerator> next) where T : IEnumerator
        {
            return sequence(first, condition, next).AsCommand();
        }

        /// Runs the command, then one routine when the condition holds of it, else the other.
        public static Command ThenEither<T>(this T first, Func<T, bool> condition, IEnumerator ifTrue, IEnumerator ifFalse) where T : IEnumerator
        {
            return sequence(first, _ => true, done => condition(done) ? ifTrue : ifFalse).AsCommand();
        }

        /// Runs the command, then one action when the condition holds of it, else the other.
        public static Command ThenEither<T>(this T first, Func<T, bool> condition, Action ifTrue, Action ifFalse) where T : IEnumerator
        {
            return sequence(first, _ => true, done => run(condition(done) ? ifTrue : ifFalse)).AsCommand();
        }

        /// Runs the command, then one action with it when the condition holds of it, else the other.
        public static Command ThenEither<T>(this T first, Func<T, bool> condition, Action<T> ifTrue, Action<T> ifFalse) where T : IEnumerator
        {
            return sequence(first, _ => true, done => run(() => (condition(done) ? ifTrue : ifFalse)(done))).AsCommand();
        }

        /// Runs the command; when it succeeded, then the next routine.
        public static ConditionalCommand<T> ThenMaybe<T>(this T command, IEnumerator onSuccess) where T : IEnumerator, IFailable
        {
            return new ConditionalCommand<T>(command, _ => onSuccess);
        }

        /// Runs the command; when it succeeded, then the action.
        public static ConditionalCommand<T> ThenMaybe<T>(this T command, Action onSuccess) where T : IEnumerator, IFailable
        {
            return new ConditionalCommand<T>(command, _ => run(onSuccess));
        }

        /// Runs the command; when it succeeded, then the action with it.
        public static ConditionalCommand<T> ThenMaybe<T>(this T command, Action<T> onSuccess) where T : IEnumerator, IFailable
        {
            return new ConditionalCommand<T>(command, done => run(() => onSuccess(done)));
        }

        /// Runs the command; when it succeeded, then the routine it leads to.
        public static ConditionalCommand<T> ThenMaybe<T>(this T command, Func<T, IEnumerator> onSuccess) where T : IEnumerator, IFailable
        {
            return new ConditionalCommand<T>(command, onSuccess);
        }

        /// Runs the command; when it failed, then the routine.
        public static ConditionalCommand<T> OrElse<T>(this T command, IEnumerator onFailure) where T : IEnumerator, IFailable
        {
            return new ConditionalCommand<T>(command, null).OrElse(onFailure);
        }

        /// Runs the routine; its status is what the validation finds of it once it has run.
        public static ValidatedCommand<T> Validate<T>(this T routine, Func<T, ErrorInfo> validation) where T : IEnumerator
        {
            return new ValidatedCommand<T>(routine, validation);
        }

        /// Runs the routine so that it can be interrupted.
        public static InterruptableCommand WithInterrupt(this IEnumerator routine)
        {
            return routine as InterruptableCommand ?? new InterruptableCommand(routine);
        }

        /// Runs the routine, interrupting it as soon as the condition holds.
        public static InterruptableCommand WithInterruptOnAction(this IEnumerator routine, Func<bool> condition)
        {
            var command = routine.WithInterrupt();
            command.interruptOn(condition);
            return command;
        }

        /// Runs the routine, interrupting it once the seconds have passed.
        public static InterruptableCommand InterruptAfter(this IEnumerator routine, float seconds)
        {
            var command = routine.WithInterrupt();
            command.interruptAfter(seconds);
            return command;
        }

        /// Runs the routine, logging the warning once if it is still running after the seconds.
        public static Command WarningAfter(this IEnumerator routine, float seconds, string warning)
        {
            return warnAfter(routine, seconds, warning).AsCommand();
        }

        /// Runs the routine, logging the warning once it has run the seconds, and again each further such span when repeat is set.
        public static Command WarningAfter(this IEnumerator routine, float seconds, string warning, bool repeat)
        {
            return warnAfter(routine, seconds, warning, repeat).AsCommand();
        }

        /// Runs the routine, catching what it throws as its failure instead of letting it escape.
        public static ExceptionHandlingCommand WithExceptionHandling(this IEnumerator routine)
        {
            return new ExceptionHandlingCommand(routine);
        }

        static IEnumerator sequence<T>(T first, Func<T, bool> condition, Func<T, IEnumerator> next) where T : IEnumerator
        {
            yield return first;
            if (!condition(first)) yield break;
            var then = next(first);
            if (then != null) yield return then;
        }

        static IEnumerator run(Action action)
        {
            action();
            return null;
        }

        static IEnumerator warnAfter(IEnumerator routine, float seconds, string warning, bool repeat = false)
        {
            float deadline = Time.time + seconds;
            bool warned = false;
            var steps = new NestedRoutine(routine);
            while (steps.MoveNext())
            {
                if (!warned && Time.time >= deadline)
                {
                    warned = !repeat;
                    deadline = Time.time + seconds;
                    Debug.LogWarning(warning);
                }
                yield return steps.Current;
            }
        }
    }
}
