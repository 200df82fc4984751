// The host's part of the start: Android can't be had here. Reads lines from standard input and
// prints the screen after each one (see README).
using System;
using System.Globalization;
using System.Threading.Tasks;
using Ixrono.Argus.Example;

string server = null, data = null;
// Options come as flag and value pairs. Unknown flags and a trailing flag with no value are
// skipped, and an option that is not given stays null.
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--server") server = args[i + 1];
    else if (args[i] == "--data") data = args[i + 1];
}

// The host is disposed when the loop ends, quit included.
await using var host = await AppHost.StartAsync(server, data);
Console.WriteLine("Environment to sign in with: " + host.Environment);
Console.Write(host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    // Scripts may write {env} for the environment the host reports.
    line = line.Trim().Replace("{env}", host.Environment);
    if (line.Length == 0 || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    // Splits into at most three words, so the last keeps its inner spaces: 'type note hi there'
    // gives type, note and 'hi there'.
    var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    try
    {
        switch (words[0])
        {
            case "set": await host.Set(words[1], words.Length > 2 ? words[2] : ""); break;
            case "run": await host.Run(words[1], words.Length > 2 ? words[2] : null); break;
            case "answer": await host.Answer(words[1] == "yes"); break;
            case "gps": await host.Gps(Parse(words[1]), Parse(words[2])); break;
            case "photo": Xamarin.Essentials.MediaPicker.NextPhotoPath = words[1]; break;
            // Takes the rest of the line after 'hub '. A bare hub throws, and the catch below
            // reports it.
            case "hub": await host.Hub(line.Substring(4)); break;
            case "tap": await host.Tap(int.Parse(words[1]), words.Length > 2 ? words[2] : null); break;
            case "close": await host.Close(); break;
            case "draw": await host.Draw(); break;
            case "scan": await host.Scan(line.Substring(5)); break;
            case "bluetooth": await host.Bluetooth(words[1] == "on"); break;
            case "beacon":
                // The third word holds a number and optional text: 'beacon b1 -60 near' gives -60
                // and 'near'.
                var beacon = words[2].Split(' ', 2);
                await host.Beacon(words[1], int.Parse(beacon[0]), beacon.Length > 1 ? beacon[1] : null);
                break;
            case "click": await host.Click(words[1]); break;
            case "type": await host.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "message": await host.Message(words[1], words.Length > 2 ? words[2] : ""); break;
            case "back": await host.Back(); break;
            // The seconds may be fractional, e.g. 0.5. The host then settles before the screen
            // prints.
            case "wait": await Task.Delay(TimeSpan.FromSeconds(Parse(words[1]))); await host.SettleAsync(); break;
            case "state": Console.WriteLine(await host.ServerState()); break;
            case "quit": return;
            // continue skips printing the screen.
            default: Console.WriteLine("unknown: " + words[0]); continue;
        }
    }
    catch (Exception e)
    {
        // Any failure, a missing word included, is printed with the inner exception's message when
        // there is one, and the loop goes on.
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
    Console.Write(host.Screen());
}

// Uses the invariant culture, so '0.5' parses alike under any locale.
static double Parse(string text) => double.Parse(text, CultureInfo.InvariantCulture);
