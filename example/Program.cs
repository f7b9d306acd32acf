// The start: builds the level and runs it on commands typed on standard input, one a line (README).
using System;
using UnityEngine;

var level = new Level();
Host.spawned = g => Console.WriteLine($"+ {g.name} ({Level.F(g.transform.position.x)},{Level.F(g.transform.position.y)})");
Host.destroyed = g => Console.WriteLine($"- {g.name}");
for (string line; !Host.quitAsked && (line = Console.ReadLine()) != null;)
    Console.WriteLine(level.Do(line) ? level.Status() : $"not understood: {line}");
