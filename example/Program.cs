// The start: builds the doll-machine scene and plays it from typed lines (see README.md).
using System;

var machine = DollMachine.Build(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount, true);
string line;
while (!machine.quit && (line = Console.ReadLine()) != null)
{
    machine.Do(line);
}
