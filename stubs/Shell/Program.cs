// The start: a console program that plays the phone's part. It starts the app on the phone
// stand-in (PhoneStandIn.Phone), reads one command a line from standard input until "quit" or
// the end of input, and prints the screen after each. See README.md for the commands.
using System;
using System.IO;
using System.Globalization;
using PhoneStandIn;

namespace PhoneShell
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string store = Path.Combine(AppContext.BaseDirectory, "isostore");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--store" && i + 1 < args.Length) store = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: PhoneShell [--store DIR]");
                    return 2;
                }
            }
            Phone phone;
            try
            {
                phone = Phone.Launch(() => new Tube_Radio_FM.App(), store, Console.WriteLine);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                return 1;
            }
            Console.WriteLine(phone.Screen());
            string line;
            while (!phone.Closed && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try
                {
                    if (!Execute(phone, line)) Console.WriteLine("can't be touched now: " + line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    if (phone.Closed) return 1;
                    continue;
                }
                Console.WriteLine(phone.Screen());
            }
            phone.Quit();
            return 0;
        }

        private static bool Execute(Phone phone, string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words[0];
            switch (verb)
            {
                case "back": phone.Back(); return true;
                case "start": phone.Start(); return true;
                case "resume": phone.Resume(); return true;
            }
            string name = words.Length > 1 ? words[1] : throw new ArgumentException(verb + " needs a name");
            string rest = words.Length > 2 ? words[2] : "";
            switch (verb)
            {
                case "tap": return phone.Tap(name);
                case "press": return phone.Press(name);
                case "release": return phone.Release(name);
                case "hold": return phone.Hold(name);
                case "swipe": return phone.Swipe(name, double.Parse(rest, CultureInfo.InvariantCulture));
                case "type": return phone.Type(name, rest);
                case "key": return phone.Key(name, rest);
                case "pick": return phone.Pick(name, rest);
                case "bar": return phone.Bar(line.Substring(4).Trim());
                case "tune": phone.Tune(double.Parse(name, CultureInfo.InvariantCulture)); return true;
                case "wait": phone.Wait(int.Parse(name, CultureInfo.InvariantCulture)); return true;
                default: throw new ArgumentException("unknown command " + verb);
            }
        }
    }
}
