// Stand-in for the Tenjin attribution SDK (not rebuilt here): prints each call.
using System;

public static class Tenjin
{
	public static BaseTenjin getInstance(string apiKey)
	{
		Console.WriteLine("[Tenjin] getInstance apiKey=" + apiKey);
		return new BaseTenjin();
	}
}

public class BaseTenjin
{
	public void Connect() => Console.WriteLine("[Tenjin] Connect");
}
