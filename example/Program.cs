/*
 * Loads lamp settings from the file named by the first argument, optionally runs the import,
 * prints every lamp's name and tag, then looks up each remaining argument by name. Returns 0 on
 * success and 1 when anything throws.
 */
using FactoryControlX;
using LampHelper;
using System;
namespace Example
{
    class Program
    {
        // Example.exe SETTINGS [import] [NAME...]
        [STAThread]
        static int Main(string[] args)
        {
            // With no arguments, args[0] throws and the catch below reports it with exit code 1.
            try
            {
                LampManager manager = new LampManager(args[0]);
                int first = 1;
                if (args.Length > 1 && args[1] == "import")
                {
                    manager.InPortExcil();
                    // Names then start after the keyword, e.g. "S import Run" looks up only Run.
                    first = 2;
                }
                foreach (LightManage light in manager.LightParmeters)
                {
                    Console.WriteLine(light.Name + " " + light.LTag);
                }
                for (int i = first; i < args.Length; i++)
                {
                    LightManage light = manager.Find(args[i]);
                    Console.WriteLine(light == null ? "no lamp named " + args[i] : args[i] + ": " + light.LTag);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
