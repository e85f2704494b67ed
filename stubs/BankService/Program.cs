// Stand-in of the bank's web service: hosts BankCustomersService at the address in App.config
// until the process is stopped. Not the bank's server.
using System;
using System.Configuration;
using System.Threading;

namespace BankService
{
    class Program
    {
        static void Main()
        {
            Uri Address = new Uri(ConfigurationManager.AppSettings["Address"]);
            using (BankCustomersService.Host(new BankCustomersService(), Address))
            {
                Console.WriteLine("Bank service stand-in at " + Address + " (Ctrl+C stops it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
