// Stands in for Acr.UserDialogs, which is not served here: records each alert, confirm and progress dialog; a confirm answers with a settable answer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(AlertConfig config);
        IDisposable Confirm(ConfirmConfig config);
        IProgressDialog Progress(ProgressDialogConfig config);
    }

    public interface IProgressDialog : IDisposable
    {
    }

    public class AlertConfig
    {
        public string OkText { get; set; } = "Ok";
        public string Title { get; set; }
        public string Message { get; set; }
        public int? AndroidStyleId { get; set; }
        public Action OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public string Title { get; set; }
        public string Message { get; set; }
        public int? AndroidStyleId { get; set; }
        public Action<bool> OnAction { get; set; }
    }

    public enum MaskType
    {
        None
    }

    public class ProgressDialogConfig
    {
        public string Title { get; set; }
        public bool IsDeterministic { get; set; }
        public MaskType? MaskType { get; set; }
    }

    public static class UserDialogs
    {
        private static IUserDialogs _instance;

        /// <summary>The dialog service; a <see cref="RecordingUserDialogs"/> unless the host sets another.</summary>
        public static IUserDialogs Instance
        {
            get => _instance ?? (_instance = new RecordingUserDialogs());
            set => _instance = value;
        }

        public static void Init(Func<object> topViewFactory)
        {
        }
    }

    /// <summary>
    /// Shows nothing: records every dialog in <see cref="Shown"/> (alerts, confirms and progress dialogs in
    /// order). An alert is acknowledged at once (its OnAction runs); a confirm answers with
    /// <see cref="ConfirmAnswer"/> (yes unless set) through its OnAction.
    /// </summary>
    public class RecordingUserDialogs : IUserDialogs
    {
        private readonly object _lock = new object();
        private readonly List<object> _shown = new List<object>();

        /// <summary>The answer the next confirms give: true for OK, false for Cancel.</summary>
        public bool ConfirmAnswer { get; set; } = true;

        /// <summary>Every dialog shown so far: AlertConfig, ConfirmConfig and ProgressDialog entries.</summary>
        public IReadOnlyList<object> Shown
        {
            get
            {
                lock (_lock) return _shown.ToArray();
            }
        }

        public IReadOnlyList<AlertConfig> Alerts => Of<AlertConfig>();
        public IReadOnlyList<ProgressDialog> Progresses => Of<ProgressDialog>();

        public IDisposable Alert(AlertConfig config)
        {
            Record(config);
            config.OnAction?.Invoke();
            return new Dismiss();
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            Record(config);
            config.OnAction?.Invoke(ConfirmAnswer);
            return new Dismiss();
        }

        public IProgressDialog Progress(ProgressDialogConfig config)
        {
            var dialog = new ProgressDialog(config);
            Record(dialog);
            dialog.Show();
            return dialog;
        }

        private void Record(object dialog)
        {
            lock (_lock) _shown.Add(dialog);
        }

        private IReadOnlyList<T> Of<T>()
        {
            lock (_lock) return _shown.OfType<T>().ToArray();
        }

        private sealed class Dismiss : IDisposable
        {
            public void Dispose() { }
        }
    }

    /// <summary>A progress dialog that knows whether it is showing; disposing it hides it.</summary>
    public class ProgressDialog : IProgressDialog
    {
        public ProgressDialog(ProgressDialogConfig config)
        {
            Title = config?.Title;
        }

        public string Title { get; set; }
        public bool IsShowing { get; private set; }

        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
        public void Dispose() => Hide();
    }
}
