// Stand-in for UnityParseHelpers' TaskExtensions (no plug-in here): OnMainThread hands a task's result over through the game's Loom.QueueOnMainThread; Then chains a continuation.
using System;
using System.Linq;
using System.Threading.Tasks;

public static class TaskExtensions
{
	static Action<Action> queue;

	// Loom lives in the game's assembly, which references this one, so it is found by name.
	static void QueueOnMainThread(Action action)
	{
		queue ??= (Action<Action>)Delegate.CreateDelegate(typeof(Action<Action>), AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Loom")).First(t => t != null).GetMethod("QueueOnMainThread", new[] { typeof(Action) }));
		queue(action);
	}

	public static Task<T> OnMainThread<T>(this Task<T> task)
	{
		var tcs = new TaskCompletionSource<T>();
		task.ContinueWith(t => QueueOnMainThread(() =>
		{
			if (t.IsFaulted) tcs.SetException(t.Exception.InnerExceptions);
			else if (t.IsCanceled) tcs.SetCanceled();
			else tcs.SetResult(t.Result);
		}), TaskContinuationOptions.ExecuteSynchronously);
		return tcs.Task;
	}

	public static Task Then<TResult>(this Task<TResult> task, Action<Task<TResult>> next) => task.ContinueWith(next, TaskContinuationOptions.ExecuteSynchronously);
}
