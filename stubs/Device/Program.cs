// The device launcher: does the Android system's part of a launch and no more. It starts the
// activity marked MainLauncher, prints the screen, then runs one command a line from standard
// input, printing the screen after each, until the input ends.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

public static class Program
{
    /// <summary>Starts the app on the calling thread, which becomes its main thread.</summary>
    public static FormsApplicationActivity Launch()
    {
        // The app's personal folder (SpecialFolder.Personal) is $HOME, as on the phone it is the app's own folder.
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
        MainLooper.Prepare();
        var launcher = Assembly.Load("eRedbook.Droid").GetTypes()
            .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (FormsApplicationActivity)Activator.CreateInstance(launcher);
        activity.PerformCreate(null);
        return activity;
    }

    public static void Main()
    {
        var activity = Launch();
        Console.Write(activity.Screen());
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            if (lines.TryTake(out var command, 20))
            {
                Console.WriteLine("> " + command);
                Console.Write(activity.Run(command));
            }
            else MainLooper.RunUntilQuiet(0);
        }
    }
}
