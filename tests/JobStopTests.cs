/*
 * Exercises the stops of tour T-1003 and the reopening and finishing of tour T-1004 against the
 * test server. The stop tests cover arriving, departing with quantities, proof of delivery,
 * fields, photo and signature, scanning cargo and labels, adding cargo, navigating, eCMR
 * confirmation, and a departure that fails validation. Most tests start with ArriveAsync, which
 * returns the host and the stop's view model, and then own the host and dispose it with await
 * using. Stop and Departures parse the server's JSON state for one activity of T-1003 or for the
 * list of departures. Each assertion can thus compare what the view model shows with what the
 * server recorded.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Graphics;
using Android.Widget;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid;
using Ixrono.Argus.Example;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using Xamarin.Controls;
using Xamarin.Essentials;
using Xunit;
using ZXing;
using ZXing.Mobile;

namespace Ixrono.Argus.Tests
{
    /// <summary>The stops of the driver's accepted tour T-1003: arrive, enter data, scan, add cargo, navigate, eCMR; finishing a tour.</summary>
    [Collection("Mvx")]
    public class JobStopTests
    {
        /// <summary>Signs in, opens T-1003 from My tours and arrives at one of its stops.</summary>
        private static async Task<(AppHost Host, ActivityDetailsViewModel Stop)> ArriveAsync(int stop, string serverUrl = null)
        {
            var host = await AppSession.SignedInAsync(serverUrl: serverUrl);
            // Source[1] of the accepted tours is the row that opens T-1003.
            await host.Run("AcceptedToursViewModel.Source[1].ShowDetailsCommand");
            await host.Shown<TourDetailsViewModel>();
            // The stop index goes into the command path, so Activities[0] is the first stop.
            await host.Run($"Activities[{stop}].ConfirmArrivalCommand");
            return (host, await host.Shown<ActivityDetailsViewModel>());
        }

        private static async Task<JObject> Stop(AppHost host, int stop) =>
            (JObject)JObject.Parse(await host.ServerState())["tours"]!.First(t => (string)t["tourId"] == "T-1003")["activities"]![stop];

        private static async Task<JArray> Departures(AppHost host) => (JArray)JObject.Parse(await host.ServerState())["departures"]!;

        [Fact]
        public async Task ArrivingAtAStopOpensItsDetailsAndTheServerKeepsItArrived()
        {
            var (host, stop) = await ArriveAsync(0);
            await using var _ = host;

            Assert.Equal("1. Depot Rotterdam", stop.ActivityName);
            Assert.Equal(3, stop.Cargos.Count);
            // The first stop has one mandatory field, keyed seal, which every departure below must
            // fill.
            Assert.Equal("seal", stop.MandatoryFields.Single().Key);
            Assert.True(stop.IsArrived);
            // The server holds the stop at status 1 and lists it among its arrivals.
            Assert.Equal(1, (int)(await Stop(host, 0))["status"]!);
            Assert.Contains(JObject.Parse(await host.ServerState())["arrivals"]!, a => (string)a["id"] == stop.Activity.Id.ToString());
        }

        [Fact]
        public async Task DepartingSendsQuantitiesProofOfDeliveryRemarksFieldsAndHouseNumber()
        {
            var (host, stop) = await ArriveAsync(0);
            await using var _ = host;
            await host.Set("Cargos[0].QuantityString", "5");
            await host.Set("Cargos[1].QuantityString", "3");
            // Assigned directly, as the value is an item of ProofOfDeliveries and host.Set takes
            // strings.
            stop.SelectedProofOfDelivery = stop.ProofOfDeliveries.Single(p => p.Key == "NEIGHBOUR");
            // With NEIGHBOUR chosen, house number and addition become mandatory.
            Assert.True(stop.MandatoryHouseNumberAndAddition);
            await host.Set("HouseNumber", "12");
            await host.Set("Addition", "B");
            await host.Set("Remarks", "Left with the neighbour");
            await host.Set("MandatoryFields[0].Value", "SEAL-1");
            await host.Set("OptionalFields[0].Value", "4");

            await host.Run("ConfirmDepartureCommand");

            var tour = await host.Shown<TourDetailsViewModel>();
            Assert.True(tour.Activities[0].IsDeparted);
            var server = await Stop(host, 0);
            Assert.Equal((2, "NEIGHBOUR", 12, "B", "Left with the neighbour"),
                ((int)server["status"]!, (string)server["proofOfDeliveryKey"], (int)server["houseNumber"]!, (string)server["addition"], (string)server["comment"]));
            // The third cargo was left blank and stays null on the server, while 5 and 3 are kept
            // in order.
            Assert.Equal(new int?[] { 5, 3, null }, server["shipments"]!.SelectMany(s => s["cargos"]!).Select(c => (int?)c["quantity"]));
            var fields = (JObject)(await Departures(host)).Single()["dynamicFieldValues"]!;
            // The departure's field values are keyed by field key: seal from the mandatory field,
            // trailerTemperature from the optional one.
            Assert.Equal(("SEAL-1", "4"), ((string)fields["seal"], (string)fields["trailerTemperature"]));
        }

        [Fact]
        public async Task AddingACargoLineShowsItAtTheStopAndOnTheServer()
        {
            var (host, stop) = await ArriveAsync(0);
            await using var _ = host;
            await host.Run("AddCommand");
            var add = await host.Shown<AddCargoViewModel>();
            // Cargo type and load type are assigned directly as items of their lists;
            // LoadUnloadTypes[1] reaches the server as LOSSEN.
            add.TypeOfCargo = add.CargoTypes.Single(c => c.Value == "MELKRIC");
            add.LoadUnloadType = add.LoadUnloadTypes[1];
            await host.Set("QuantityString", "4");

            await host.Run("AddCommand");

            // Adding returns to the same stop instance, not a new one.
            Assert.Same(stop, await host.Shown<ActivityDetailsViewModel>());
            Assert.Contains(stop.Cargos, c => c.TypeOfCargo == "MELKRIC");
            var cargo = (await Stop(host, 0))["shipments"]!.SelectMany(s => s["cargos"]!).Single(c => (string)c["typeOfCargo"] == "MELKRIC");
            Assert.Equal((4, "LOSSEN"), ((int)cargo["quantity"]!, (string)cargo["loadUnloadType"]));
        }

        [Fact]
        public async Task NavigatingToAStopStartsTheMapsAppAtItsCoordinates()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Run("AcceptedToursViewModel.Source[1].ShowDetailsCommand");
            await host.Shown<TourDetailsViewModel>();

            await host.Run("Activities[1].NavigateCommand");

            var intent = AndroidHost.StartedActivities.Last();
            // A VIEW intent with a geo URI centred on 0,0 whose query is the stop's latitude and
            // longitude.
            Assert.Equal(("android.intent.action.VIEW", "geo:0,0?q=52.092,5.115"), (intent.Action, intent.Data?.ToString()));
        }

        [Fact]
        public async Task APhotoAndASignatureTravelWithTheDeparture()
        {
            var (host, stop) = await ArriveAsync(0);
            await using var _ = host;
            stop.SelectedProofOfDelivery = stop.ProofOfDeliveries.Single(p => p.Key == "DAMAGED");
            var photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            // A small 64×48 orange JPEG is written to a temporary file and handed out as the next
            // picked photo.
            using (var bitmap = new SKBitmap(64, 48))
            {
                bitmap.Erase(SKColors.Orange);
                File.WriteAllBytes(photo, bitmap.Encode(SKEncodedImageFormat.Jpeg, 90).ToArray());
            }
            MediaPicker.NextPhotoPath = photo;
            await host.Run("TakePhotoCommand");
            // The file is deleted straight after the command, so the photo that travels with the
            // departure does not rely on it still existing.
            File.Delete(photo);
            Assert.Equal(PhotoState.PhotoAdded, stop.PhotoState);

            await host.Run("AddSignOnGlassCommand");
            await host.Shown<SignOnGlassViewModel>();
            await host.Draw();
            // Drawing the signature must raise no view errors.
            Assert.Empty(AndroidHost.ViewErrors);
            await host.Set("IdInformation", "K. de Vries");
            await host.Run("SaveCommand");
            Assert.Same(stop, await host.Shown<ActivityDetailsViewModel>());
            Assert.Equal(SignOnGlassState.SignatureAdded, stop.SignOnGlassState);

            await host.Set("MandatoryFields[0].Value", "SEAL-1");
            await host.Run("ConfirmDepartureCommand");

            await host.Shown<TourDetailsViewModel>();
            var departure = (await Departures(host)).Single();
            Assert.Equal(("DAMAGED", "K. de Vries"), ((string)departure["proofOfDelivery"], (string)departure["idInformation"]));
            // Documents are keyed by file name plus extension, with their base64 content decoded.
            var documents = departure["documents"]!.ToDictionary(d => (string)d["fileName"] + (string)d["extension"], d => Convert.FromBase64String((string)d["base64"]));
            Assert.Equal(new[] { "POD.jpg", "SIGNATURE.png" }, documents.Keys);
            // The 64×48 photo arrives as 1920×1440, the same 4:3 shape scaled by 30 on each side.
            Assert.Equal((1920, 1440), (SKBitmap.Decode(documents["POD.jpg"]).Width, SKBitmap.Decode(documents["POD.jpg"]).Height));
        }

        [Fact]
        public async Task ScannedAndTypedQuantitiesAndLabelsGoBackToTheStop()
        {
            // The second stop, whose first cargo is counted by scanning and whose second by
            // labels.
            var (host, stop) = await ArriveAsync(1);
            await using var _ = host;

            await host.Run("Cargos[0].ScanCommand");
            var scan = await host.Shown<CargoScanViewModel>();
            await host.Answer(true);
            await host.Scan("PAL-3001");
            // One scan of PAL-3001 gives the total 1/6.
            Assert.Equal("1/6", scan.Totals);
            await host.Click("BackImageButton");
            // The camera view is captured here so its scanning and torch state can be checked once
            // the list is shown.
            var camera = host.Presenter.CurrentActivity.FindViews<ZXingSurfaceView>().Single();
            await host.Run("ShowListCommand");
            await host.Shown<CargoScanListViewModel>();
            Assert.Equal((false, false), (camera.IsScanning, camera.IsTorchOn));
            await host.Set("Source[0].EnteredQuantity", "6");
            // Entering 6 on the list and completing writes the quantity and the scanned flag back
            // to the stop.
            await host.Run("CompleteCommand");
            Assert.Same(stop, await host.Shown<ActivityDetailsViewModel>());
            Assert.Equal(("6", true), (stop.Cargos[0].QuantityString, stop.Cargos[0].IsScanned));

            await host.Run("Cargos[1].ScanCommand");
            await host.Shown<CargoLabelScanViewModel>();
            await host.Answer(true);
            await host.Scan("LBL-9");
            // Going back from the label scanner discards LBL-9, so the stop keeps no labels.
            await host.Back();
            Assert.Same(stop, await host.Shown<ActivityDetailsViewModel>());
            Assert.Empty(stop.Cargos[1].ScannedLabels);
            // The second opening needs no prompt answered.
            await host.Run("Cargos[1].ScanCommand");
            await host.Shown<CargoLabelScanViewModel>();
            await host.Scan("LBL-1");
            // One scanned and two typed labels make three; deleting ScannedCodes[1], LBL-2, leaves
            // 2 as the total and as the stop's quantity.
            foreach (var label in new[] { "LBL-2", "LBL-3" })
                await host.Type("scanLabelValueEditText", label);
            await host.Run("ShowListCommand");
            await host.Shown<CargoLabelScanListViewModel>();
            await host.Run("ScannedCodes[1].DeleteCommand");
            await host.Run("CompleteCommand");
            Assert.Equal("2", (await host.Shown<CargoLabelScanViewModel>()).Totals);
            await host.Run("CompleteCommand");
            Assert.Same(stop, await host.Shown<ActivityDetailsViewModel>());
            Assert.Equal("2", stop.Cargos[1].QuantityString);

            await host.Set("MandatoryFields[0].Value", "SEAL-2");
            await host.Run("ConfirmDepartureCommand");
            await host.Shown<TourDetailsViewModel>();
            var cargos = (await Departures(host)).Single()["cargoUpdates"]!;
            Assert.Equal((6, true), ((int)cargos[0]!["quantity"]!, (bool)cargos[0]!["isScanned"]!));
            // The departure carries the remaining labels LBL-1 and LBL-3.
            Assert.Equal(new[] { "LBL-1", "LBL-3" }, cargos[1]!["scannedLabels"]!.Select(l => (string)l));
        }

        [Fact]
        public async Task ThePlainScannerLeavesOutOnlyTheCargoThatItsOwnShipmentCountsByLabels()
        {
            // The first stop of T-1003 with its second shipment a drop of parcels, which the seed's setting counts by labels.
            await using var server = await AppSession.ServerSeededWith(seed =>
            {
                var shipment = seed["tours"]!.Single(t => (string)t["tourId"] == "T-1003")["activities"]![0]!["shipments"]![1]!;
                shipment["shipmentType"] = 1;
                shipment["cargos"]![0]!["typeOfCargo"] = "PARCEL";
            });
            var (host, _) = await ArriveAsync(0, server.Urls.First());
            await using var __ = host;

            await host.Run("Cargos[0].ScanCommand");

            // The expected total leaves out only the cargo of the changed shipment.
            Assert.Equal("0/9", (await host.Shown<CargoScanViewModel>()).Totals);
        }

        [Fact]
        public async Task AnEcmrStopShowsTheOtherPartysQuantityAndConfirmsItsOwn()
        {
            var (host, _) = await ArriveAsync(0);
            await using var __ = host;
            // 2 is entered at the first stop; the eCMR stop shows it as the other party's
            // quantity.
            await host.Set("Cargos[2].QuantityString", "2");
            await host.Set("MandatoryFields[0].Value", "SEAL-1");
            await host.Run("ConfirmDepartureCommand");
            await host.Shown<TourDetailsViewModel>();

            await host.Run("Activities[2].ConfirmArrivalCommand");
            var stop = await host.Shown<EcmrActivityDetailsViewModel>();
            // Polls every 100 ms, at most 150 times (about 15 seconds), until the other party's
            // quantity arrives.
            for (var i = 0; i < 150 && stop.LoadCarriers.FirstOrDefault()?.QuantityOtherParty == null; i++)
                await Task.Delay(100);
            Assert.Equal(2, stop.LoadCarriers.Single().QuantityOtherParty);
            await host.Set("LoadCarriers[0].QuantityString", "1");
            await host.Set("MandatoryFields[0].Value", "SEAL-3");
            await host.Set("Remarks", "Two pallets short");
            await host.Run("DoneCommand");
            var confirm = await host.Shown<EcmrConfirmViewModel>();
            // Confirming 1 against the other party's 2 is a difference.
            Assert.True(confirm.HasDifferences);

            await host.Run("ConfirmCommand");

            // After the eCMR confirmation, the app asks whether to finish the tour.
            Assert.Equal("Do you want to finish this tour?", (await host.Shown<YesNoDialogViewModel>()).Message);
            var server = await Stop(host, 2);
            // The server holds the stop at status 2, with the driver's quantity of 1 and the
            // remarks as the message.
            Assert.Equal((2, 1), ((int)server["status"]!, (int)server["shipments"]![0]!["cargos"]![0]!["quantity"]!));
            var confirmation = JObject.Parse(await host.ServerState())["ecmrConfirmations"]!.Single();
            Assert.Equal(1, (int)confirmation["loadCarriers"]![0]!["realisedQuantity"]!);
            Assert.Equal("Two pallets short", (string)confirmation["message"]);
        }

        [Fact]
        public async Task AFinishedTourIsReopenedAcceptedAgainAndFinished()
        {
            await using var host = await AppSession.SignedInAsync("driver2", "pass2", 1);
            // Local function that reads T-1004 fresh from the server each time it is called.
            async Task<JToken> Tour() => JObject.Parse(await host.ServerState())["tours"]!.Single(t => (string)t["tourId"] == "T-1004");
            await host.Run("AcceptedToursViewModel.Source[1].ShowDetailsCommand");
            var details = await host.Shown<TourDetailsViewModel>();
            Assert.True(details.Finished);

            // On a finished tour, the action asks to reopen it; after yes, the server status goes
            // back to 0.
            await host.Run("ActionCommand");
            Assert.Equal("Do you want to reopen this tour?", (await host.Shown<YesNoDialogViewModel>()).Message);
            await host.Run("YesCommand");
            Assert.True((await host.Shown<TourDetailsViewModel>()).Open);
            Assert.Equal(0, (int)(await Tour())["status"]!);

            // Accepting needs one prompt answered and a yes before the tour counts as accepted.
            await host.Run("AcceptCommand");
            await host.Answer(true);
            await host.Run("YesCommand");
            Assert.True(details.Accepted);
            // FinishCommand on the details opens the finish screen; the same command there
            // finishes the tour.
            await host.Run("FinishCommand");
            await host.Shown<FinishTourViewModel>();
            await host.Set("Message", "All delivered");
            await host.Run("FinishCommand");

            var main = await host.Shown<MainViewModel>();
            Assert.Contains(main.AcceptedToursViewModel.Source, r => r.Item?.TourId == "T-1004" && r.Finished);
            var tour = await Tour();
            // The server holds status 2 and isFinished, and stores the finish message as the first
            // activity remark's details.
            Assert.Equal((2, true, "All delivered"), ((int)tour["status"]!, (bool)tour["isFinished"]!, (string)tour["activityRemarks"]![0]!["details"]));
        }

        [Fact]
        public async Task DepartingWithoutTheMandatoryFieldShowsTheErrorAndDepartsNothing()
        {
            var (host, stop) = await ArriveAsync(0);
            await using var _ = host;
            await host.Set("Cargos[0].QuantityString", "6");

            // The seal is left empty, so departing shows its error instead of departing.
            await host.Run("ConfirmDepartureCommand");
            var validation = await host.Shown<ActivityValidationViewModel>();
            Assert.Equal("Seal number is mandatory.", validation.ValidationErrors.Single().Error);
            await host.Run("OkCommand");

            // OK returns to the same stop with the field flagged, while the server has no
            // departure and still status 1.
            Assert.Same(stop, await host.Shown<ActivityDetailsViewModel>());
            Assert.True(stop.MandatoryFields[0].HasValidationError);
            Assert.Empty(await Departures(host));
            Assert.Equal(1, (int)(await Stop(host, 0))["status"]!);
        }
    }
}
