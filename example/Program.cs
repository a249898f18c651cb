// Starts the game as Unity would: loads MainMenu, then reads one command a line from standard
// input. An optional argument names the PlayerPrefs file to use instead of the default one.
using System;
using UnityEngine;

if (args.Length > 0) PlayerPrefs.File = args[0];
Host.Register();
PlayerLoop.LoadScene("MainMenu");
string line;
while ((line = Console.ReadLine()) != null && Host.Command(line)) { }
if (!PlayerLoop.quit) Application.Quit();
