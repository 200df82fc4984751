// Stands in for MvvmCross's MvxNotifyTask (MvvmCross.ViewModels), which is not served here: watches a task.
using System;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public sealed class MvxNotifyTask
    {
        private MvxNotifyTask(Task task)
        {
            Task = task;
        }

        public Task Task { get; }
        public bool IsCompleted => Task.IsCompleted;
        public bool IsFaulted => Task.IsFaulted;
        public Exception InnerException => Task.Exception?.InnerException;

        public static MvxNotifyTask Create(Func<Task> asyncAction)
        {
            Task task;
            try
            {
                task = asyncAction();
            }
            catch (Exception e)
            {
                task = System.Threading.Tasks.Task.FromException(e);
            }
            return new MvxNotifyTask(task);
        }
    }
}
