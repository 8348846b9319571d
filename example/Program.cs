using System;
using Resto.Front.Api;

namespace Example
{
    /// <summary>
    /// Does the host's part: sets the host terminal and restaurant, loads the plugin and unloads it
    /// once standard input ends or a line is read.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 3)
            {
                PluginContext.Operations = new HostOperations(new Terminal(Guid.NewGuid(), args[0]),
                    new Restaurant(args[1], args[2]));
            }

            using (new Plugin.EntryPoint())
            {
                Console.ReadLine();
            }
        }
    }
}
