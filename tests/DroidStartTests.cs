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
using Ixrono.Argus.Example;
using Xunit;

namespace Ixrono.Argus.Tests
{
    [Collection("Mvx")]
    public class DroidStartTests
    {
        [Fact]
        public async Task FirstRunShowsTheLicenceAndAcceptingItClearsTheStackToLogin()
        {
            var storage = Path.Combine(Path.GetTempPath(), "argus-" + Guid.NewGuid().ToString("N"));
            var host = await AppHost.StartAsync(dataDir: storage);
            var presenter = host.Presenter;

            var eula = await host.Shown<EulaViewModel>();
            Assert.IsType<EulaView>(presenter.CurrentActivity);

            eula.AcceptCommand.Execute();

            await host.Shown<LoginViewModel>();
            Assert.IsType<LoginView>(Assert.Single(presenter.ViewStack));

            // The acceptance is stored: the next start goes straight to sign-in.
            await host.DisposeAsync();
            await using var restarted = await AppHost.StartAsync(dataDir: storage);
            await restarted.Shown<LoginViewModel>();
        }
    }
}
