// The phone's console: phone [app data folder, default a new temporary one]. It starts the app,
// shows its screen, then takes the person's actions from standard input, one per line.
using System;
using System.IO;

var appData = args.Length > 0 ? Path.GetFullPath(args[0]) : Directory.CreateTempSubdirectory("sticker-phone-").FullName;
Directory.CreateDirectory(appData);
// What the app writes to the console is its log, as Android's logcat: it goes to standard error.
var screen = Console.Out;
Console.SetOut(Console.Error);
var phone = Phone.Start(appData, screen);
screen.Write(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    screen.WriteLine("> " + line);
    try
    {
        if (!phone.Do(line))
            break;
        if (!line.StartsWith("show") && !line.StartsWith("save"))
            screen.Write(phone.Screen());
    }
    catch (InvalidOperationException e) when (e.TargetSite?.DeclaringType == typeof(Phone))
    {
        screen.WriteLine("The phone cannot do that: " + e.Message);
    }
}
