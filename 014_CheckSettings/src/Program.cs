/*
 * Main is empty, so running the program does nothing.
 */
namespace CheckSettings
{
    class Program
    {
        static void Main(string[] args)

        { 
        }
    }
}
