// Stand-in for the host program's shared library: its log, written to standard error.
using System;

namespace nfsecomum
{
    public static class Log
    {
        public static void WriteLine(string linha)
        {
            Console.Error.WriteLine(linha);
        }
    }
}
