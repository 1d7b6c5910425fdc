using System;

namespace Demo
{
    /// <summary>
    /// The device's part: launch MainActivity through Host, print the screen, then take
    /// "tap X Y", "back" and "dump" lines from standard input until "quit" or its end.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Host.Launch<MainActivity>();
            Host.RunUntil(() => Shared.Application.MainPage != null && Shared.Application.MainPage.ChildrenCount > 0);
            Console.Write(Host.Dump());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 3 && words[0] == "tap" && float.TryParse(words[1], out var x) && float.TryParse(words[2], out var y))
                {
                    Host.Tap(x, y);
                }
                else if (words.Length == 1 && words[0] == "back")
                {
                    Host.Back();
                }
                else if (words.Length != 1 || words[0] != "dump")
                {
                    Console.WriteLine("? tap X Y | back | dump | quit");
                    continue;
                }
                Host.Run(50);
                Console.WriteLine("--");
                Console.Write(Host.Dump());
            }
        }
    }
}
