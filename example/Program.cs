using System;

// Starts the Killing Spree room, then runs the commands read from standard input, one a line.
Host.Setup();
Host.Execute("load KillingSpreeGameModeRoom");
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    if (!Host.Execute(line))
        Console.WriteLine("Commands: wait S, click NAME, load SCENE, screen, shoot, kill, hostage, hurt, grenade X Y");
}
