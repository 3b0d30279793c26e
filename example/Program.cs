// The start: `dotnet run --project example`. Loads the boot scene and runs frames; reads commands from standard
// input, one a line (see README); without input it runs a fixed time and exits. PlayerPrefs are kept in
// prefs.txt in the working folder, so a second start is a second session.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start(Path.Combine(Directory.GetCurrentDirectory(), "prefs.txt"));
        if (!Console.IsInputRedirected)
        {
            Host.Wait(5f);
            return Finish();
        }
        string line;
        while ((line = Console.ReadLine()) != null && !Application.isQuitting)
        {
            if (line.Trim() == "quit") break;
            if (!Host.Command(line)) Console.WriteLine("[host] unknown command: " + line);
        }
        return Finish();
    }

    static int Finish()
    {
        PlayerPrefs.Save();
        Console.WriteLine("[host] quit at game time " + Time.time.ToString("0.00"));
        return 0;
    }
}
