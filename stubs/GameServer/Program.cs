// A stand-in for the game's gateway and login server, which are not part of this library.
// Usage: dotnet run --project stubs/GameServer -- PORT NAME=IP:PORT ...
namespace BraroNia.Stubs
{
    using System;
    using System.Linq;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new GameServer(ushort.Parse(args[0]), args.Skip(1).ToArray());
            server.Start();
            Console.WriteLine($"stand-in game server on http://127.0.0.1:{args[0]}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
