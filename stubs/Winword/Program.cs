/*
 * Plain stand-in of Word (Word itself is not rebuilt): it prints the arguments that it was started
 * with, such as /q, /a and the report's path, and exits.
 */
using System;

namespace Winword
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Console.WriteLine("Winword " + string.Join(" ", args));
        }
    }
}
