using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid;
using Ixrono.Argus.App.Droid.Views;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.ResourceLoader;
using MvvmCross.Views;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>
    /// The host's part of an Android start: a fresh device, the app's storage folder and assets, then the
    /// launcher activity (SplashScreen), whose OnCreate runs the project's Setup and the app start.
    /// </summary>
    internal static class DroidApp
    {
        public static MvxAndroidViewPresenter Start(string storageFolder)
        {
            AndroidHost.Reset();
            UserDialogs.Instance = new RecordingUserDialogs();
            MvxFileStore.DefaultRootFolder = storageFolder;
            MvxResourceLoader.Root = Path.Combine(RepositoryFolder(), "004_IxronoArgusAppDroid", "Assets");
            MvxAndroidSetupSingleton.Reset();
            AndroidHost.Launch<SplashScreen>();
            return (MvxAndroidViewPresenter)Mvx.IoCProvider.Resolve<IMvxAndroidViewPresenter>();
        }

        /// <summary>Waits until the presenter's top view shows a view model of type T, and returns it.</summary>
        public static async Task<T> Shown<T>(this MvxAndroidViewPresenter presenter) where T : class
        {
            for (var i = 0; i < 200; i++)
            {
                if ((presenter.CurrentActivity as IMvxView)?.ViewModel is T viewModel)
                    return viewModel;
                await Task.Delay(25);
            }
            throw new TimeoutException(typeof(T).Name + " was not shown; on top: " + presenter.CurrentActivity);
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "argus-droid-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string RepositoryFolder()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "Ixrono.Argus.sln")))
                folder = folder.Parent;
            return folder.FullName;
        }
    }

    [Collection("Mvx")]
    public class DroidStartTests
    {
        [Fact]
        public async Task FirstRunShowsTheLicenceAndAcceptingItClearsTheStackToLogin()
        {
            var storage = DroidApp.NewFolder();
            var presenter = DroidApp.Start(storage);

            var eula = await presenter.Shown<EulaViewModel>();
            Assert.IsType<EulaView>(presenter.CurrentActivity);

            eula.AcceptCommand.Execute();

            await presenter.Shown<LoginViewModel>();
            Assert.IsType<LoginView>(Assert.Single(presenter.ViewStack));

            // The acceptance is stored: the next start goes straight to sign-in.
            presenter = DroidApp.Start(storage);
            await presenter.Shown<LoginViewModel>();
        }
    }
}
