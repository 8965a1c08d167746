// The start: `dotnet run --project host`. Reads commands, one a line, and prints the screen after
// each. PLAYERPREFS names the PlayerPrefs file (default playerprefs.txt); SEED fixes the random seed.
using System;

public static class Program
{
	public static void Main()
	{
		string seed = Environment.GetEnvironmentVariable("SEED");
		Session session = new Session(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt",
		                              string.IsNullOrEmpty(seed) ? (int?)null : int.Parse(seed));
		Console.Write(session.Screen());
		string line;
		while (!session.quit && (line = Console.ReadLine()) != null)
		{
			Console.Write(session.Run(line));
		}
		UnityEngine.PlayerPrefs.Save();
	}
}
