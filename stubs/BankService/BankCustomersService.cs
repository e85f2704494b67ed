// Stand-in of the bank's web service, for the example and the tests: not the bank's server.
// Keeps customers' SMS codes and booked operations in memory; an SMS is printed on the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using QualeDex.DorvotroApi;

namespace BankService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class BankCustomersService : IBankCustomersService
    {
        class Otp
        {
            public string Code;
            public DateTime ValidUntil;
            public int WrongCount;
            public DateTime BlockedUntil;
        }

        class Operation
        {
            public Guid CustomerId;
            public DateTime Date;
            public string DocNum, Debit, Credit, Currency, Memo, ReceiverName;
            public decimal Amount;
            public int OpNum;
        }

        readonly Dictionary<Guid, Otp> Otps = new Dictionary<Guid, Otp>();
        readonly List<Operation> Operations = new List<Operation>();
        readonly Random Rnd = new Random();

        /// <summary>
        /// Opens a host of the service at Address, with a binding that takes 1000-row pages and batches.
        /// </summary>
        public static ServiceHost Host(BankCustomersService Service, Uri Address)
        {
            var Binding = new BasicHttpBinding { MaxReceivedMessageSize = 64 * 1024 * 1024 };
            Binding.ReaderQuotas.MaxStringContentLength = 64 * 1024 * 1024;
            var Host = new ServiceHost(Service);
            Host.AddServiceEndpoint(typeof(IBankCustomersService), Binding, Address);
            Host.Open();
            return Host;
        }

        public SendOtpResponse SendOtp(SendOtpRequest request)
        {
            Otp Otp;
            if (!Otps.TryGetValue(request.CustomerId, out Otp)) Otps[request.CustomerId] = Otp = new Otp();
            Otp.Code = Rnd.Next(1000000).ToString("D6");
            Otp.ValidUntil = DateTime.Now.AddMinutes(3);
            Console.WriteLine("SMS to " + request.CustomerId + ": " + Otp.Code);
            return new SendOtpResponse { Success = true };
        }

        OtpCheckResult CheckOtp(Guid CustomerId, string Code)
        {
            Otp Otp;
            if (!Otps.TryGetValue(CustomerId, out Otp)) Otps[CustomerId] = Otp = new Otp();
            if (Otp.BlockedUntil > DateTime.Now) return OtpCheckResult.Blocked;
            if (Otp.Code != null && Otp.Code == Code && Otp.ValidUntil > DateTime.Now)
            {
                Otp.WrongCount = 0;
                return OtpCheckResult.Success;
            }
            if (++Otp.WrongCount < 3) return OtpCheckResult.Invalid;
            Otp.WrongCount = 0;
            Otp.BlockedUntil = DateTime.Now.AddHours(1);
            return OtpCheckResult.Blocked;
        }

        static string OtpError(OtpCheckResult Result)
        {
            return Result == OtpCheckResult.Blocked
                ? "The customer is blocked for one hour after 3 wrong SMS codes."
                : "The SMS code is wrong or expired.";
        }

        public AddTransactionsResponse AddTransactions(AddTransactionsRequest request)
        {
            OtpCheckResult Check = CheckOtp(request.CustomerId, request.OtpCode);
            if (Check != OtpCheckResult.Success) return new AddTransactionsResponse { Error = OtpError(Check) };
            var Booked = new List<Operation>();
            try
            {
                foreach (XElement Info in XDocument.Parse(request.Xml).Root.Elements("PMTRQ").Elements("PMTINFO"))
                {
                    XElement From = Info.Element("BANKACCTFROM"), To = Info.Element("BANKACCTTO");
                    Booked.Add(new Operation
                    {
                        CustomerId = request.CustomerId,
                        Date = DateTime.Today,
                        DocNum = (string)Info.Element("DOCNUM"),
                        Debit = (string)From.Element("ACCTID"),
                        Currency = (string)From.Element("CURSYM"),
                        Amount = decimal.Parse((string)Info.Element("TRNAMT"), NumberStyles.Number, CultureInfo.InvariantCulture),
                        Credit = (string)To.Element("ACCTID"),
                        ReceiverName = (string)To.Element("ACCTNAME"),
                        Memo = (string)Info.Element("MEMO"),
                    });
                }
            }
            catch (Exception e)
            {
                return new AddTransactionsResponse { Error = e.Message };
            }
            foreach (Operation Op in Booked)
            {
                Op.OpNum = Operations.Count + 1;
                Operations.Add(Op);
            }
            return new AddTransactionsResponse { Success = true };
        }

        public virtual GetStatementResponse GetStatement(GetStatementRequest request)
        {
            OtpCheckResult Check = CheckOtp(request.CustomerId, request.OtpCode);
            if (Check != OtpCheckResult.Success) return new GetStatementResponse { Error = OtpError(Check) };
            List<Operation> Own = Operations.Where(Op => Op.CustomerId == request.CustomerId).ToList();
            DateTime From = request.StartDate.Date, To = request.EndDate.Date.AddDays(1);
            var Statement = new XElement("STATEMENT");
            foreach (var Account in Own.Select(Op => new { Op.Debit, Op.Currency }).Distinct())
            {
                Statement.Add(new XElement("ACCOUNT_INFO",
                    new XElement("ACCOUNT", Account.Debit),
                    new XElement("CCY", Account.Currency),
                    new XElement("START_BALANCE", Amount(Balance(Own, Account.Debit, Account.Currency, From))),
                    new XElement("END_BALANCE", Amount(Balance(Own, Account.Debit, Account.Currency, To)))));
            }
            foreach (Operation Op in Own.Where(Op => Op.Date >= From && Op.Date < To).Skip(request.LastRowNum).Take(request.Count))
            {
                Statement.Add(new XElement("PMTINFO",
                    new XElement("DOC_DATE", Op.Date.ToString("yyyyMMdd")),
                    new XElement("DOC_NUM", Op.DocNum),
                    new XElement("DEBIT", Op.Debit),
                    new XElement("CREDIT", Op.Credit),
                    new XElement("AMOUNT", Amount(Op.Amount)),
                    new XElement("CCY", Op.Currency),
                    new XElement("DESCRIP", Op.Memo),
                    new XElement("RECEIVER_ACC_NAME", Op.ReceiverName),
                    new XElement("OP_MUN", Op.OpNum)));
            }
            // STATEMENT, ACCOUNT_INFO and PMTINFO become the reader's tables 0, 1 and 2.
            return new GetStatementResponse { Success = true, Xml = new XElement("STATEMENTS", Statement).ToString() };
        }

        /// <summary>
        /// Credits less debits of the account in that currency before Until.
        /// </summary>
        static decimal Balance(List<Operation> Own, string Account, string Currency, DateTime Until)
        {
            return Own.Where(Op => Op.Currency == Currency && Op.Date < Until)
                      .Sum(Op => (Op.Credit == Account ? Op.Amount : 0) - (Op.Debit == Account ? Op.Amount : 0));
        }

        static string Amount(decimal Value)
        {
            return Value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public Task<AddTransactionsResponse> AddTransactionsAsync(AddTransactionsRequest request)
        {
            return Task.FromResult(AddTransactions(request));
        }

        public Task<GetStatementResponse> GetStatementAsync(GetStatementRequest request)
        {
            return Task.FromResult(GetStatement(request));
        }

        public Task<SendOtpResponse> SendOtpAsync(SendOtpRequest request)
        {
            return Task.FromResult(SendOtp(request));
        }
    }
}
