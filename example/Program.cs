using System;

// The start: reads lines of keys and seconds from standard input and prints what the screen shows.
Scene scene = Scene.Build();
Console.WriteLine("Each line: KeyCode names held for a number of seconds (one frame if none), e.g. \"W 1\"; a number alone waits.");
string line;
while ((line = Console.ReadLine()) != null)
{
    string error = scene.Run(line);
    Console.Write(error != null ? error + Environment.NewLine : scene.Screen());
}
