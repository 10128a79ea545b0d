// Stand-in for the Inno Setup installer setupAzsNetZenlatorPayExt.exe (and for SolroNor.exe restarted by Update.exe):
// writes "<its file name>.ran" into the current folder with the arguments it was started with.
using System;
using System.IO;

namespace InstallerStandIn
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string self = Path.GetFileName(Environment.GetCommandLineArgs()[0]);
            File.WriteAllText(self + ".ran", string.Join(" ", args));
        }
    }
}
