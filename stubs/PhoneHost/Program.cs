// Stand-in for the phone: starts the app and reads a user's commands from standard input.
using System;

namespace PhoneHost
{
	/// <summary>The console program.</summary>
	public static class Program
	{
		/// <summary>Starts the phone and runs commands until quit or end of input.</summary>
		public static int Main(string[] args)
		{
			var phone = new Phone(PhoneOptions.Parse(args));
			Console.Write(phone.Start());
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				Console.WriteLine("> " + line);
				try
				{
					Console.Write(phone.Send(line));
				}
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
				{
					Console.WriteLine("? " + e.Message);
				}
			}
			return 0;
		}
	}
}
