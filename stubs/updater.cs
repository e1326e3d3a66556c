// Stand-in for updater.exe, Light Rain's separate updater program, which is not part of this project:
// it says that it was started, and exits.
class updater
{
    static void Main()
    {
        System.Console.WriteLine("updater.exe started");
    }
}
