// Stand-ins for what this machine has not: the cockpit's I/O boards and the simulators.
// Each mode prints what it receives and takes typed lines to send.
using System;

namespace StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: StandIns board|xplane|fs2020|ifly|cdu ... (README)");
                return 1;
            }
            switch (args[0])
            {
                case "board":
                    return BoardStandIn.Run(args[1..]);
                case "xplane":
                    return XPlaneStandIn.Run(args[1..]);
                case "fs2020":
                case "ifly":
                    return SimClientStandIn.Run(args[0], args[1..]);
                case "cdu":
                    return CduStandIn.Run(args[1..]);
                default:
                    Console.WriteLine("unknown mode: " + args[0]);
                    return 1;
            }
        }
    }
}
