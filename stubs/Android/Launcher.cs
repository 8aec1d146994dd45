// Part of the stand-in phone (stubs/Android): the program's entry, compiled into the app's head alone. Like Android
// it starts the activity marked MainLauncher, then reads one command a line from standard input until quit or its end.
using System;
using System.IO;

namespace Xamarin.Forms.Platform.Android
{
	internal static class Launcher
	{
		private static void Main()
		{
			var app = typeof(Launcher).Assembly;
			var phone = new Phone(Console.Out, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), app.GetName().Name));
			phone.Launch(app);
			string line;
			while ((line = Console.ReadLine()) != null && phone.Run(line))
			{
			}
			phone.Quit();
		}
	}
}
