// The start: dotnet run --project example [--screen WxH] [--platform NAME], then commands on standard input.
using System;
using System.Linq;
using UnityEngine;

string[] size = (Option("--screen") ?? "640x960").Split('x');
Host.Start(int.Parse(size[0]), int.Parse(size[1]), Enum.Parse<RuntimePlatform>(Option("--platform") ?? "LinuxPlayer"), "PlayerPrefs.txt");
Console.WriteLine(Host.Show());
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    Host.Do(line);
    Console.WriteLine(Host.Show());
}

string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
