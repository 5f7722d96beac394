// The example: builds the menu scene against the promotion server at the given URL (the
// m_sHostURL of DHCrossPromotionSetting), then runs frames and reads commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        MenuScene.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/api/");
        Host host = new Host(Console.Out);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Console.WriteLine("Menu scene running. Commands: click NAME [N], key KEY, drag NAME DX, wait SECONDS, look, quit");
        while (true)
        {
            host.Frame();
            if (lines.TryTake(out string command) && !host.Execute(command)) break;
        }
    }
}
