// Flashes Master100Production.hex from the working directory through the bootloader on the given port.
// Usage: HexFlash PORT
using System;
using System.Threading;
using Hex_Flash_Utility;

namespace HexFlash
{
    static class Program
    {
        static void Main(string[] args)
        {
            var flash = new HexFlashUtility();
            flash.InitHexUpdate(args[0]);
            var run = new Thread(flash.RunHexUpdate);
            run.Start();
            while (!run.Join(100))
                Console.WriteLine("progress: " + flash.GetProgrammingProgress() + "%");
            Console.WriteLine("state: " + flash.GetProgramState());
        }
    }
}
