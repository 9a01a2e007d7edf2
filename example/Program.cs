// The start: dotnet run --project example [-- --screen WxH --device MODEL --os NAME], then commands
// on standard input, one a line (see README.md).
using System;

Host.Start(args, Console.Out);
string line;
while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
	Host.Command(line);
if (UnityEngine.Application.quitRequested)
	Console.WriteLine("quit");
