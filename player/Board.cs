// Prints the board of a running stage for `show`: the slime's cell, the enemies and the attacked cells.
using System.IO;

namespace SlimePlayer
{
	public static class Board
	{
		public static void Show(TextWriter o)
		{
		}
	}
}
