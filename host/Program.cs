// Starts the game as Unity would and reads the player's commands from standard input:
// send Plugin:action_x {json} | click Plugin path | input Plugin path text | show Plugin |
// wait SECONDS | quit
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost.Start();
            Console.WriteLine("game started");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string output = GameHost.Execute(line);
                if (output == null) break;
                if (output.Length > 0) Console.WriteLine(output.TrimEnd('\n'));
            }
            Console.WriteLine("game ended");
            return 0;
        }
    }
}
