// Stand-in for the installer program: prints the arguments it was started with and ends.
using System;

namespace BRANODEX.Installer
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("PM-Installer gestart met: " + string.Join(" ", args));
        }
    }
}
