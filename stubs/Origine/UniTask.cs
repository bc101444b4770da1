// Replacement for UniTask (namespace UniRx.Async), not the library itself: an awaitable task
// usable as an async return type, WhenAll, and ToCoroutine for a MonoBehaviour's coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace UniRx.Async
{
    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Task task;

        internal UniTask(Task task) { this.task = task; }

        public static UniTask CompletedTask => new UniTask(Task.CompletedTask);

        public static UniTask WhenAll(IEnumerable<UniTask> tasks) => new UniTask(Task.WhenAll(tasks.Select(t => t.AsTask())));

        public Task AsTask() => task ?? Task.CompletedTask;

        /// <summary>
        /// Awaiting goes through the awaiter of the wrapped Task, unlike UniTask, whose GetAwaiter
        /// returns its own awaiter struct.
        /// </summary>
        public TaskAwaiter GetAwaiter() => AsTask().GetAwaiter();

        /// <summary>
        /// A coroutine that waits a frame at a time until the task ends; a fault goes to the handler.
        /// </summary>
        public IEnumerator ToCoroutine(Action<Exception> exceptionHandler = null)
        {
            var t = AsTask();
            while (!t.IsCompleted) yield return null;
            if (t.IsFaulted)
            {
                var e = t.Exception.InnerException;
                if (exceptionHandler == null) throw e;
                exceptionHandler(e);
            }
        }
    }

    public struct UniTaskMethodBuilder
    {
        AsyncTaskMethodBuilder inner;

        public static UniTaskMethodBuilder Create() => new UniTaskMethodBuilder { inner = AsyncTaskMethodBuilder.Create() };
        public UniTask Task => new UniTask(inner.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => inner.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => inner.SetStateMachine(stateMachine);
        public void SetResult() => inner.SetResult();
        public void SetException(Exception exception) => inner.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => inner.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }
}
