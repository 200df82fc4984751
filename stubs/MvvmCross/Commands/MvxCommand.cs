// Stands in for MvvmCross's commands (MvvmCross.Commands), which are not served here.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
    }

    /// <summary>
    /// MvvmCross's async command interface also declares Cancel, but this one does not, so nothing
    /// here ever cancels the token that MvxAsyncCommandBase passes to the work.
    /// </summary>
    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    /// <summary>
    /// This interface is empty here, whereas MvvmCross's version declares ExecuteAsync(T) and
    /// Cancel.
    /// </summary>
    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
    }

    /// <summary>Common part: CanExecute from the given function and the CanExecuteChanged event.</summary>
    public abstract class MvxCommandBase
    {
        /// <summary>
        /// This is a plain strong event raised on the calling thread, whereas MvvmCross's commands
        /// hold handlers weakly by default and can raise this event on the UI thread.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute() => _canExecute == null || _canExecute();
        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
                _execute();
        }

        public void Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);
        public bool CanExecute(object parameter) => CanExecute(Cast(parameter));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        public void Execute() => Execute(default(T));
        public void Execute(object parameter) => Execute(Cast(parameter));

        internal static T Cast(object parameter) => parameter == null ? default(T) : (T)parameter;
    }

    /// <summary>
    /// Runs async work; unless concurrency is allowed, a second execution while one runs is ignored.
    /// Execute(object) starts the work without waiting; ExecuteAsync waits for it.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private CancellationTokenSource _cancellationTokenSource;
        private int _concurrentExecutions;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public bool IsRunning => _concurrentExecutions > 0;

        protected abstract bool CanExecuteImpl(object parameter);
        protected abstract Task ExecuteAsyncImpl(object parameter, CancellationToken cancellationToken);

        public bool CanExecute(object parameter)
        {
            if (!_allowConcurrentExecutions && IsRunning)
                return false;
            return CanExecuteImpl(parameter);
        }

        public void Execute(object parameter) => ExecuteAsync(parameter, true);

        protected async Task ExecuteAsync(object parameter, bool hideCanceledException)
        {
            if (!CanExecute(parameter))
                return;
            Interlocked.Increment(ref _concurrentExecutions);
            if (_concurrentExecutions == 1 && !_allowConcurrentExecutions)
                RaiseCanExecuteChanged();
            _cancellationTokenSource = new CancellationTokenSource();
            try
            {
                await ExecuteAsyncImpl(parameter, _cancellationTokenSource.Token).ConfigureAwait(true);
            }
            catch (OperationCanceledException) when (hideCanceledException)
            {
            }
            finally
            {
                Interlocked.Decrement(ref _concurrentExecutions);
                if (!_allowConcurrentExecutions)
                    RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : this(_ => execute(), canExecute, allowConcurrentExecutions)
        {
        }

        public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute();
        protected override Task ExecuteAsyncImpl(object parameter, CancellationToken cancellationToken) => _execute(cancellationToken);

        public void Execute() => Execute(null);
        public Task ExecuteAsync(object parameter = null) => ExecuteAsync(parameter, false);
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, CancellationToken, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : this((p, _) => execute(p), canExecute, allowConcurrentExecutions)
        {
        }

        public MvxAsyncCommand(Func<T, CancellationToken, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute(MvxCommand<T>.Cast(parameter));
        protected override Task ExecuteAsyncImpl(object parameter, CancellationToken cancellationToken) => _execute(MvxCommand<T>.Cast(parameter), cancellationToken);

        public void Execute() => Execute(null);
        public void Execute(T parameter) => Execute((object)parameter);
    }
}
