// Starts the backend stand-in: dotnet run --project stubs/Server -- [--data FOLDER] [--port N]
using System;
using System.IO;
using System.Threading;

namespace CalbeNex.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            int port = 5080;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--port") port = int.Parse(args[i + 1]);
            }
            using var server = new StandInServer(data, port).Start();
            Console.WriteLine($"server stand-in on 127.0.0.1:{port}, data {data}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
