// The start: builds the level with the start colours given (red and purple when none are), then
// runs each command read from standard input and prints what it changed.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        Level level = new Level(args.Length > 0 ? args[0] : "red", args.Length > 1 ? args[1] : "purple");
        List<string> shown = level.Status();
        shown.ForEach(Console.WriteLine);
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + command);
            if (!level.Run(command))
            {
                Console.WriteLine("unknown command; try 1 left, 1 right, 2 left, 2 right, fall 1|2, enter 1|2, exit 1|2, skip, jump 1|2, question 1|2, bump, master|music|effects|voices VALUE, wait SECONDS");
                continue;
            }
            List<string> status = level.Status();
            List<string> changed = status.Except(shown).ToList();
            changed.ForEach(line => Console.WriteLine("  " + line));
            if (changed.Count == 0)
            {
                Console.WriteLine("  nothing changed");
            }
            shown = status;
        }
    }
}
