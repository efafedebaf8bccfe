using System;
using System.Reflection;
using CheckForUpdate;
using Mushy.Properties;

namespace Mushy
{
    static class Program
    {
        //This starts the program: it shows the about text, then asks the update server about this version.
        static void Main()
        {
            Console.WriteLine(Resources.about);
            AssemblyName self = typeof(Program).Assembly.GetName();
            if (new UpdateCheck().CheckForUpdatesToSoftware(self.Name, self.Version.ToString()))
            {
                Console.WriteLine("An update is available.");
            }
            else
            {
                Console.WriteLine("No update is available.");
            }
        }
    }
}
