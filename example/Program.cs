using System;
using EvsaZa.Common.Types;
using EvsaZa.Util.BasicStructures;

namespace EvsaZa.Example
{
    /// <summary>
    /// Prints the parts and the valid form of each file name on the command line, then the first two as a <see cref="Couple{T}"/>.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string name in args)
            {
                Console.WriteLine("{0}: name '{1}', extension '{2}', valid '{3}'", name,
                    File2.GetNameFromFilename(name), File2.GetExtensionFromFilename(name), File2.GetValidFileName(name, true));
            }
            if (args.Length >= 2)
                Console.WriteLine(new Couple<string>(args[0], args[1]));
        }
    }
}
