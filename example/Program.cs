// The caller's part: sends a command file through Communation to the bank's web service.
// Usage: Example.exe COMMAND-FILE FROM TO [CUSTOMER-GUID]
using System;
using System.Data;
using System.IO;
using QualeDex;
using QualeDex.DorvotroApi;

namespace Example
{
    class Program
    {
        /// <summary>
        /// The exit code is the RetCode of the last PrivoLiaConnectionEvent, or 1 when no event
        /// fires or an earlier step fails.
        /// </summary>
        static int Main(string[] args)
        {
            var Comm = new Communation();
            string UserGUID = "";
            bool Save = true;
            // A fourth argument becomes the customer GUID and is stored with SetUserGUID(…, true).
            // Without it, GetUserproperties fills UserGUID by reference.
            if (args.Length > 3)
            {
                UserGUID = args[3];
                Comm.SetUserGUID(UserGUID, true);
            }
            else Comm.GetUserproperties(ref UserGUID, ref Save);
            // Ends with code 1 when no GUID was given or read.
            if (UserGUID == "")
            {
                Console.Error.WriteLine("No customer GUID: give it as the fourth argument.");
                return 1;
            }

            var Bank = new BankCustomersServiceClient();
            // The SMS code is requested first because the code typed in below goes to
            // SendAndReceave together with the commands.
            SendOtpResponse Otp = Bank.SendOtp(new SendOtpRequest { CustomerId = new Guid(UserGUID) });
            if (!Otp.Success)
            {
                Console.Error.WriteLine(Otp.Error);
                return 1;
            }
            var Baloon = new ClassShowBaloon();
            Baloon.Show(1);
            Baloon.Show(0);
            Console.Write("SMS code: ");
            string SMScode = Console.ReadLine();

            var Commands = new DataSet();
            // args[0] is an XML file; the tests build such sets with a Header table whose Command
            // column names the command.
            Commands.ReadXml(args[0]);
            var Statement = new DataTable();
            var Balance = new DataTable();
            int RetCode = 1;
            Comm.PrivoLiaConnectionEvent += (sender, e) =>
            {
                RetCode = e.RetCode;
                Console.WriteLine("RetCode " + e.RetCode + ": " + e.ErrorDesctription);
            };
            // args[1] and args[2] give the period and are parsed with the current culture. The
            // current directory is the folder that receives the result files.
            Comm.SendAndReceave(UserGUID, SMScode, Commands, DateTime.Parse(args[1]), DateTime.Parse(args[2]),
                                Directory.GetCurrentDirectory(), Statement, Balance, new DataTable());

            // Each row of the filled Statement and Balance tables prints as its table name and its
            // values joined by " | ".
            foreach (DataTable Table in new[] { Statement, Balance })
                foreach (DataRow Row in Table.Rows)
                    Console.WriteLine(Table.TableName + ": " + string.Join(" | ", Row.ItemArray));
            return RetCode;
        }
    }
}
