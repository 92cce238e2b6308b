// The host's part: starts the app's launcher activity on the Android stand-in (Phone) and passes the user's
// typed commands to it, one a line, printing the screen after each.
using System;
using Android;

Phone.Start(typeof(MoneyInOut.MainActivity).Assembly);
Console.Write(Phone.Screen());
string line;
while (Phone.Top != null && (line = Console.ReadLine()) != null) {
    Console.WriteLine("> " + line);
    try {
        Phone.Run(line);
    } catch (Exception e) {
        Console.WriteLine($"! {e.GetType().Name}: {e.Message}");
    }
    Console.Write(Phone.Screen());
}
