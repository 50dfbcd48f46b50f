// Stands in for the time-clock terminals on the network: each terminal of the terminals folder answers at its
// address and port until the program is stopped.
using System;
using System.Threading;

namespace Ralnevo
{
    public static class Program
    {
        public static void Main()
        {
            using (Terminal.Listen())
            {
                foreach (var terminal in Terminal.All())
                    Console.WriteLine($"Terminal {terminal.Settings["serial"]} answers at {terminal.Address}:{terminal.Port}.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
