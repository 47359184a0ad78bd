using System;

namespace Bellavex.Restaurant.Utils
{
    public static class ConsoleUtilities
    {
        /// <summary>
        /// Writes the line in the given color and restores the previous console color.
        /// </summary>
        public static void WriteLine(string value, ConsoleColor color)
        {
            var previousColor = Console.ForegroundColor;
            Console.ForegroundColor = color;
            Console.WriteLine(value);
            Console.ForegroundColor = previousColor;
        }
    }
}
