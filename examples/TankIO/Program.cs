// The start of Tank.io: builds the arena (Arena.cs) and plays it from commands on standard input.
public static class Program
{
	public static void Main() { }
}
