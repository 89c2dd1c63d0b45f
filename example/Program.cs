using System;

namespace ElviLia.Example
{
    /// <summary>
    /// The start: ElviLia on the phone's part here. Each line read is a person's touch on the current page
    /// ("Name=value", "Name [n]", "back"); once the app is idle, the page is printed.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            Host.Start();
            Console.Write(Host.Describe());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    var answer = Host.Touch(line);
                    if (answer != null)
                    {
                        Console.WriteLine(answer);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
                Host.WaitIdle();
                Console.Write(Host.Describe());
            }
        }
    }
}
