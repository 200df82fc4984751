using System;
using System.Globalization;
using System.Threading.Tasks;
using Android;
using Android.Views;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Droid.ValueConverters;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.App.Plugins.Droid;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Commands;
using MvvmCross.Converters;
using MvvmCross.Navigation;
using Ixrono.Argus.Example;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>
    /// Rules of the Android parts (003, 004) that the jobs rest on, run through their own classes on the
    /// stand-in host after a start as the example does it.
    /// </summary>
    [Collection("Mvx")]
    public class DroidRulesTests
    {
        [Fact]
        public async Task CameraIsGrantedOnlyWithVibrateTooAndAnUnknownCodeGivesNothing()
        {
            await using var host = await AppHost.StartAsync();
            await host.Shown<EulaViewModel>();
            var appInfo = Mvx.IoCProvider.Resolve<IAppInfoPlugin>();

            // Camera alone under code 14 is not granted; with Vibrate in the same answer the
            // plugin returns its Permission.Camera instance, now granted, and code 99 returns
            // null.
            Assert.False(appInfo.PermissionsReceived(new[] { Manifest.Permission.Camera }, 14).IsGranted);
            var camera = appInfo.PermissionsReceived(new[] { Manifest.Permission.Vibrate, Manifest.Permission.Camera }, 14);
            Assert.Same(Permission.Camera, camera);
            Assert.True(camera.IsGranted);
            Assert.Null(appInfo.PermissionsReceived(new[] { Manifest.Permission.Camera }, 99));
        }

        [Fact]
        public async Task DeviceIdIsTheAndroidIdInUpperCasePairsAndGpsNeedsBackgroundLocationAndAProvider()
        {
            await using var host = await AppHost.StartAsync();
            await host.Shown<EulaViewModel>();
            // A 16-digit hex id becomes eight upper-case pairs joined by colons:
            // "a1b2c3d4e5f60718" gives "A1:B2:C3:D4:E5:F6:07:18".
            AndroidHost.AndroidId = "a1b2c3d4e5f60718";
            // A fresh plugin, as Setup makes one: the app's own may have read and kept the id already.
            var deviceInfo = new DeviceInfoPlugin();

            Assert.Equal("A1:B2:C3:D4:E5:F6:07:18", deviceInfo.DeviceId);
            // A new host id afterwards changes nothing: the plugin keeps the id it read first.
            AndroidHost.AndroidId = "ffffffffffffffff";
            Assert.Equal("A1:B2:C3:D4:E5:F6:07:18", deviceInfo.DeviceId);

            // With the host's start-up permissions GPS counts as off. Adding background location
            // turns it on even with the GPS provider removed, and clearing every provider turns it
            // off again.
            Assert.False(deviceInfo.GpsEnabled);
            AndroidHost.GrantedPermissions.Add(Manifest.Permission.AccessBackgroundLocation);
            AndroidHost.EnabledProviders.Remove(Android.Locations.LocationManager.GpsProvider);
            Assert.True(deviceInfo.GpsEnabled);
            AndroidHost.EnabledProviders.Clear();
            Assert.False(deviceInfo.GpsEnabled);
        }

        [Fact]
        public async Task TheLegacyGpsHandsFixesToHandlersSubscribedAfterItStarted()
        {
            await using var host = await AppHost.StartAsync();
            await host.Shown<EulaViewModel>();
            AndroidHost.GrantedPermissions.Add(Manifest.Permission.AccessFineLocation);
            // Fine location is granted first, and the handler is attached only after Start(1000),
            // yet the fed fix reaches it.
            var plugin = new GeoLocationLegacyPlugin();
            plugin.Start(1000);
            Ixrono.Argus.Models.Location received = null;
            plugin.LocationUpdate += l => received = l;

            AndroidHost.FeedLocation(52.05, 4.95);
            // No wait is made, so the assertion expects the fix to have been delivered by the time
            // FeedLocation returns.
            plugin.Stop();
            Assert.Equal((52.05, 4.95), (received?.Latitude, received?.Longitude));
        }

        [Fact]
        public async Task ClickExRunsTheBoundCommandOncePerDoubleTap()
        {
            await using var host = await AppHost.StartAsync();
            await host.Shown<EulaViewModel>();
            var registry = Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>();
            var context = AndroidHost.Application;

            // Each of the three Ex controls gets a "ClickEx" binding from the registry the app
            // filled; two clicks in a row must run the command once.
            foreach (var control in new View[] { new ButtonEx(context, null), new ImageButtonEx(context, null), new LinearLayoutEx(context, null) })
            {
                var runs = 0;
                registry.CreateBinding(control, "ClickEx").SetValue(new MvxCommand(() => runs++));
                control.PerformClick();
                control.PerformClick();
                Assert.True(runs == 1, control + " ran " + runs);
            }
        }

        [Fact]
        public void ValueConvertersKeepTheirRules()
        {
            // Every converter is called with object as the target type and the invariant culture;
            // only HeaderColorConverter gets a parameter.
            object Convert(IMvxValueConverter converter, object value, object parameter = null)
                => converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

            Assert.Equal(ViewStates.Visible, Convert(new BooleanVisibilityConverter(), true));
            Assert.Equal(ViewStates.Gone, Convert(new BooleanInvertedVisibilityConverter(), true));
            Assert.Equal(ViewStates.Visible, Convert(new GuidVisibilityConverter(), Guid.NewGuid()));
            Assert.Equal(ViewStates.Visible, Convert(new GuidInvertedVisibilityConverter(), Guid.Empty));
            // An empty string and 0 count as values here: StringVisibilityConverter shows "",
            // NotNullVisibilityValueConverter shows 0, and NullVisibilityValueConverter hides "".
            Assert.Equal(ViewStates.Visible, Convert(new StringVisibilityConverter(), ""));
            Assert.Equal(ViewStates.Gone, Convert(new StringInvertedVisibilityConverter(), null));
            Assert.Equal(ViewStates.Visible, Convert(new NotNullVisibilityValueConverter(), 0));
            Assert.Equal(ViewStates.Gone, Convert(new NullVisibilityValueConverter(), ""));

            // The host's colour table is filled for the two resources. False picks cardViewGrey,
            // and true with parameter true picks scanCardViewGreen, both compared through ToArgb.
            AndroidHost.Colors[Resource.Color.cardViewGrey] = 0x111111;
            AndroidHost.Colors[Resource.Color.scanCardViewGreen] = 0x00ff00;
            Assert.Equal(0x111111, ((Android.Graphics.Color)Convert(new HeaderColorConverter(), false)).ToArgb());
            Assert.Equal(0x00ff00, ((Android.Graphics.Color)Convert(new HeaderColorConverter(), true, true)).ToArgb());
        }
    }
}
