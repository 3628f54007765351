// Stands in for the phone itself: starts the app through the host (MainActivity's part), prints the
// first page, and takes one line of touch at a time from stdin. At the end of input the app goes to
// sleep, as when the user leaves it (Application.Properties are saved).
using System;

namespace CalbeNex.Droid
{
    static class Program
    {
        static void Main(string[] args)
        {
            var host = AndroidHost.Start(new HostSettings(), Console.Out);
            if (!Console.IsInputRedirected)
                Console.WriteLine(AndroidHost.Usage);
            host.Run("show");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                host.Run(line);
            }
            host.Stop();
        }
    }
}
