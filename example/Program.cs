// Starts the game: dotnet run --project example -- [PHONE_DIR [BACKEND_DIR]], then one command a
// line (see README.md).
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var phone = new Phone(args.Length > 0 ? args[0] : "save/phone", args.Length > 1 ? args[1] : "save/backend");
        string command;
        while (!phone.Quit && (command = Console.ReadLine()) != null)
        {
            phone.Run(command);
        }
    }
}
