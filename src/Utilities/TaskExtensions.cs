using System.Threading.Tasks;

namespace Torritix.SupportAssist.Client.Utilities
{
    /// <summary>
    /// Extension methods of <see cref="Task{TResult}"/>.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits for a task and gives its result.
        /// </summary>
        /// <typeparam name="T">Result type</typeparam>
        /// <param name="task">Task to wait for</param>
        /// <returns>The task's result</returns>
        public static T GetAsyncResult<T>(this Task<T> task)
        {
            return task.ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}
