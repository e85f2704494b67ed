using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.ServiceModel;
using System.Text.RegularExpressions;
using BankService;
using QualeDex.DorvotroApi;
using Xunit;

namespace QualeDex.Tests
{
    /// <summary>
    /// The stand-in of the bank's web service, but it refuses the statements of SilentCustomer
    /// without an error text.
    /// </summary>
    public class TestBank : BankCustomersService
    {
        /// <summary>
        /// For this customer, GetStatement returns an empty response: Success is false and Error is
        /// null.
        /// </summary>
        public Guid SilentCustomer;

        public override GetStatementResponse GetStatement(GetStatementRequest request)
        {
            return request.CustomerId == SilentCustomer ? new GetStatementResponse() : base.GetStatement(request);
        }
    }

    /// <summary>
    /// Hosts the stand-in of the bank's web service at the client address of the tests' App.config,
    /// and keeps what it prints: its SMS codes.
    /// </summary>
    public class BankFixture : IDisposable
    {
        public readonly StringWriter Phone = new StringWriter();
        public readonly TestBank Service = new TestBank();
        readonly ServiceHost Host;

        public BankFixture()
        {
            Console.SetOut(TextWriter.Synchronized(Phone));
            // The client is created only to read the endpoint address from App.config, so the host
            // listens where the tests' clients connect.
            using (var Client = new BankCustomersServiceClient())
                Host = BankCustomersService.Host(Service, Client.Endpoint.Address.Uri);
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    public class BankTests : IClassFixture<BankFixture>
    {
        const string Payer = "GE29NB0000000101904917";
        readonly BankFixture Bank;
        /// <summary>
        /// A separate customer also keeps another test's wrong-code count and block out of this
        /// test's SMS checks.
        /// </summary>
        readonly string CustomerId = Guid.NewGuid().ToString();
        /// <summary>
        /// A folder, created by the constructor and passed to SendAndReceave; Payment.xml and
        /// DorvotroBankResult.xml are expected in it.
        /// </summary>
        readonly string ResultFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The same tables go to every Send in a test, so the assertions read what the last
        /// statement command left in them.
        /// </summary>
        readonly DataTable Statement = new DataTable(), Balance = new DataTable();

        public BankTests(BankFixture Bank)
        {
            this.Bank = Bank;
            Directory.CreateDirectory(ResultFilePath);
        }

        /// <summary>
        /// Asks the bank for an SMS code and reads it as the customer would.
        /// </summary>
        string SmsCode()
        {
            using (var Client = new BankCustomersServiceClient())
                Assert.True(Client.SendOtp(new SendOtpRequest { CustomerId = new Guid(CustomerId) }).Success);
            MatchCollection Sms = Regex.Matches(Bank.Phone.ToString(), "SMS to " + CustomerId + ": (\\d{6})");
            return Sms[Sms.Count - 1].Groups[1].Value;
        }

        List<PrivoLiaConnectionArgs> Send(DataSet Commands, string SMScode)
        {
            var Comm = new Communation();
            var Events = new List<PrivoLiaConnectionArgs>();
            Comm.PrivoLiaConnectionEvent += (sender, e) => Events.Add(e);
            Comm.SendAndReceave(CustomerId, SMScode, Commands, DateTime.Today.AddDays(-1), DateTime.Today, ResultFilePath,
                                Statement, Balance, new DataTable());
            return Events;
        }

        /// <summary>
        /// Row n has document n, amount "n.50" and a beneficiary account ending in n mod 10. For
        /// example, Payments(2) debits 1.50 and 2.50 from Payer.
        /// </summary>
        static DataSet Payments(int Count)
        {
            var Commands = new DataSet();
            Commands.Tables.Add("Header").Columns.Add("Command");
            Commands.Tables[0].Rows.Add("PaymentGEL");
            DataTable Payment = Commands.Tables.Add("Payment");
            foreach (string Column in new[] { "DocumentNumber", "PayerAccountNumber", "Currency", "Amount", "BeneficiaryAccountNumber", "BeneficiaryName", "Nomination" })
                Payment.Columns.Add(Column);
            for (int Row = 1; Row <= Count; Row++)
                Payment.Rows.Add(Row.ToString(), Payer, "GEL", Row + ".50", "GE60NB000000012345678" + Row % 10, "Supplier & Co", "Invoice " + Row);
            return Commands;
        }

        static DataSet StatementCommand()
        {
            var Commands = new DataSet();
            DataTable Header = Commands.Tables.Add("Header");
            Header.Columns.Add("Command");
            Header.Columns.Add("StatementAccount");
            Header.Columns.Add("StatementCurrency");
            Header.Rows.Add("Statement", Payer, "GEL");
            return Commands;
        }

        /// <summary>
        /// A successful run raises exactly one event, with code 0 and the text ResultCode:OK.
        /// </summary>
        static void AssertOk(List<PrivoLiaConnectionArgs> Events)
        {
            Assert.Single(Events);
            Assert.Equal(0, Events[0].RetCode);
            Assert.Equal("ResultCode:OK", Events[0].ErrorDesctription);
        }

        [Fact]
        public void PaymentsAreBookedAndShownInTheStatement()
        {
            AssertOk(Send(Payments(2), SmsCode()));
            Assert.Contains("<DOCNUM>2</DOCNUM>", File.ReadAllText(Path.Combine(ResultFilePath, "Payment.xml")));

            AssertOk(Send(StatementCommand(), SmsCode()));

            Assert.Equal(2, Statement.Rows.Count);
            DataRow Second = Statement.Rows[1];
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Second["Date"]);
            Assert.Equal("2", Second["Doc"]);
            // The amount is expected under DebitAmount because Payer is the debit account.
            Assert.Equal("2.50", Second["DebitAmount"]);
            Assert.Equal("GE60NB0000000123456782", Second["CorAccount"]);
            Assert.Equal("Invoice 2", Second["Comment"]);
            // Rows are expected to carry an ID column with distinct values.
            Assert.NotEqual(Statement.Rows[0]["ID"], Second["ID"]);
            // Trace: the start balance counts operations before yesterday, of which there are
            // none, giving 0.00. The end balance counts those before tomorrow: -1.50 - 2.50 =
            // -4.00, since Payer is only debited.
            Assert.Equal(new object[] { DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "0.00", DateTime.Today.ToString("yyyy-MM-dd"), "-4.00" },
                         Balance.Rows[0].ItemArray);

            var Result = new DataSet();
            Result.ReadXml(Path.Combine(ResultFilePath, "DorvotroBankResult.xml"));
            // The result file must hold the same rows as the tables.
            Assert.Equal(Second.ItemArray, Result.Tables["Statement"].Rows[1].ItemArray);
            Assert.Equal(Balance.Rows[0].ItemArray, Result.Tables["AccountBalance"].Rows[0].ItemArray);
        }

        [Fact]
        public void StatementPagesThroughMoreThan1000Operations()
        {
            AssertOk(Send(Payments(1001), SmsCode()));

            AssertOk(Send(StatementCommand(), SmsCode()));

            Assert.Equal(1001, Statement.Rows.Count);
            // The last row is document 1001, which shows the order survives across pages.
            Assert.Equal("1001", Statement.Rows[1000]["Doc"]);
        }

        [Fact]
        public void RefusedRequestsAreReportedWithRetCode1AndNothingIsBooked()
        {
            // This code always differs from the real one: 004213 becomes 004214, and 999999 wraps
            // to 000000.
            string Wrong = ((int.Parse(SmsCode()) + 1) % 1000000).ToString("D6");

            foreach (DataSet Commands in new[] { Payments(1), StatementCommand() })
            {
                List<PrivoLiaConnectionArgs> Events = Send(Commands, Wrong);
                Assert.Single(Events);
                Assert.Equal(1, Events[0].RetCode);
                Assert.Contains("SMS code", Events[0].ErrorDesctription);
            }
            // The empty statement shows that the refused payment was not booked.
            AssertOk(Send(StatementCommand(), SmsCode()));
            Assert.Equal(0, Statement.Rows.Count);

            // Success is false with no Error text, and the client is still expected to report code
            // 1.
            Bank.Service.SilentCustomer = new Guid(CustomerId);
            List<PrivoLiaConnectionArgs> Silent = Send(StatementCommand(), SmsCode());
            Assert.Single(Silent);
            Assert.Equal(1, Silent[0].RetCode);
        }
    }
}
