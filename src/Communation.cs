/*
 * Sends payment batches and statement requests to a bank web service and reports each outcome
 * through one event carrying code 0 or 1. SendAndReceave reads the command from the first row of
 * the caller's dataset and picks a path. For payments, each row becomes a fixed block of XML
 * lines. The lines are saved as Payment.xml, read back, and sent with the customer GUID and SMS
 * code. For statements, the service is asked for pages of 1000 rows. Each page is parsed and
 * filtered into the caller's statement and balance tables until an empty page arrives, and the
 * result is then written to DorvotroBankResult.xml. Registry helpers keep the user GUID and a save
 * flag, and a small alarm flashes a red frame on a form control.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml;
using System.Reflection;
using Microsoft.Win32;
using QualeDex.DorvotroApi;

namespace QualeDex
{
    /// <summary>
    /// Keeps no service connection between calls: each request path builds its own client. The
    /// fields hold only the last registry error text, an error table and the dataset of the current
    /// request.
    /// </summary>
    public class Communation
    {
        /// <summary>
        /// გამოგვიძახებს RetCode ერთდროულად ენიჭება შემდეგ მნიშვნელობებს.
        /// 0-Ok
        /// 1- Error
        /// </summary>
        public event PrivoLiaConnectionEventHandler PrivoLiaConnectionEvent;
        /// <summary>
        /// Raises the event without a null check, so every caller tests PrivoLiaConnectionEvent for
        /// null first.
        /// </summary>
        protected virtual void OnPrivoLiaConnection(PrivoLiaConnectionArgs e)
        {
            PrivoLiaConnectionEvent(this, e);
        }
        /// <summary>
        /// Set by GetUserproperties when reading the stored GUID fails. No code in this class
        /// resets it, so it keeps the text of the last failure.
        /// </summary>
        public string ExceptionMessage = "";
        /// <summary>
        /// Has no columns until the first FillErrorDT call creates them.
        /// </summary>
        private DataTable ErrorDT = new DataTable();
        /// <summary>
        /// Replaced on every SendAndReceave call with the dataset passed in.
        /// </summary>
        private DataSet DataSetForImport;
       /// <summary>
       /// ბანკ კლიიენტისთვის გასაგზავნი ბრძანებების კონტროლერი
       /// </summary>
       /// <param name="GUID">მომხმარებლის იდეთიფიკატორი. ინახება კომპიუთერის რეესტრში.</param>
       /// <param name="SMScode">გამოგზავნილი კოდის მნიშვნელობა</param>
       /// <param name="DataSetForImport_">ინფორმაციის შემცველი DataSet-ი</param>
       /// <param name="DateFrom">ამონაწერში მოთხოვნილი პერიოდის დასაწყისი</param>
       /// <param name="DateTo">ამონაწერში მოთხოვნილი პერიოდის ბოლო</param>
        /// <param name="ResultFilePath">საქაღალდე, სადაც იწერება გადასაგზავნი და მიღებული ფაილები.</param>
        /// <param name="DataTableForStatement">ამონაწერის ცხრილი</param>
        /// <param name="DataTableForAccountBalance">ანგარიშის ნაშთების ცხრილი</param>
        /// <param name="DataTableForCurrencyRate">ვალუტის კურსების ცხრილი</param>
        public void SendAndReceave(string GUID, string SMScode,
                                   DataSet DataSetForImport_,
                                   DateTime DateFrom, DateTime DateTo, String ResultFilePath,
                                   System.Data.DataTable DataTableForStatement,
                                   System.Data.DataTable DataTableForAccountBalance, System.Data.DataTable DataTableForCurrencyRate)
        {
            DataSetForImport = DataSetForImport_;
            PrivoLiaConnectionArgs Args;


            // The command comes from the first row of the first table. This switch is not inside a
            // try, so a dataset lacking that table, that row or a Command column throws straight
            // to the caller.
            switch (DataSetForImport.Tables[0].Rows[0]["Command"].ToString())
            {
                case "PaymentForeign":
                case "PaymentGEL":
                // All three payment commands share one path, and the rows to send come from the
                // second table.
                case "PaymentGELBulk":                   
                    SendPayments(GUID, SMScode, DataSetForImport.Tables[1], ResultFilePath);
                    break;
                case "Statement":
                    // Account and currency also come from the first row of the first table; the
                    // caller's three tables are filled in place.
                    GetStatement(GUID, SMScode, DataSetForImport.Tables[0].Rows[0]["StatementAccount"].ToString(), DataSetForImport.Tables[0].Rows[0]["StatementCurrency"].ToString(),
                                 DateFrom, DateTo, ResultFilePath, DataTableForStatement,  DataTableForAccountBalance, DataTableForCurrencyRate);
                    break;
                // Accepted without doing any work and without raising the event, so a handler
                // waiting for a result gets none for this command.
                case "GetCurrencyRate":
                    break;
                default:
                    // Any other command text is reported as RetCode 1, with the received command
                    // appended to the message.
                    if (PrivoLiaConnectionEvent != null)
                    {
                        Args = new PrivoLiaConnectionArgs(1, "გაურკვეველი ბრძანება. \nError in command.\n" + DataSetForImport.Tables[0].Rows[0]["Command"]);
                        OnPrivoLiaConnection(Args);
                    }
                    break;
            }
        }


        /// <summary>
        /// Builds the request as fixed text lines instead of using an XML writer. Only the
        /// beneficiary name and the memo are escaped; the other values go in as their ToString
        /// text.
        /// </summary>
        private void SendPayments(string GUID, string SMScode, System.Data.DataTable PaymentDataTable, String ResultFilePath)
        {


            // The size must match the lines written below: 24 lines per payment row plus 3 wrapper
            // lines.
            string[] PaymentXmlLines = new string[PaymentDataTable.Rows.Count * 24 + 3];
            // i is the next free slot. With two payment rows it covers 2 header lines, 48 row
            // lines and the closing tag, ending at index 50 of a 51-slot array. An empty table
            // gives just the 3 wrapper lines.
            int i = 0;
            PaymentXmlLines[i] = "<PMTTRNRQ>"; i++;
            PaymentXmlLines[i] = " <TRNUID></TRNUID>"; i++;


            for (int row = 0; row < PaymentDataTable.Rows.Count; row++)
            {
                // Each pass writes exactly 24 lines. Adding or removing a line here also means
                // changing the multiplier in the array size; otherwise the array overflows with
                // IndexOutOfRangeException or keeps unused null slots.
                PaymentXmlLines[i] = " <PMTRQ>"; i++;
                PaymentXmlLines[i] = "  <PMTINFO>"; i++;
                PaymentXmlLines[i] = "    <DOCNUM>" + PaymentDataTable.Rows[row]["DocumentNumber"].ToString().Trim() + "</DOCNUM>"; i++;
                PaymentXmlLines[i] = "    <BANKACCTFROM>"; i++;
                PaymentXmlLines[i] = "     <ACCTID>" + PaymentDataTable.Rows[row]["PayerAccountNumber"].ToString().Trim() + "</ACCTID>"; i++;
                PaymentXmlLines[i] = "     <CURSYM>" + PaymentDataTable.Rows[row]["Currency"].ToString().Trim() + "</CURSYM>"; i++;
                PaymentXmlLines[i] = "    </BANKACCTFROM>"; i++;
                PaymentXmlLines[i] = "    <TRNAMT>" + PaymentDataTable.Rows[row]["Amount"].ToString() + "</TRNAMT>"; i++;
                PaymentXmlLines[i] = "    <BANKACCTTO>"; i++;
                PaymentXmlLines[i] = "     <ACCTID>" + PaymentDataTable.Rows[row]["BeneficiaryAccountNumber"].ToString().Trim() + "</ACCTID>"; i++;
                // SecurityElement.Escape turns characters such as & and < into entities, so free
                // text cannot break the XML structure.
                PaymentXmlLines[i] = "     <ACCTNAME>" + System.Security.SecurityElement.Escape(PaymentDataTable.Rows[row]["BeneficiaryName"].ToString().Trim()) + "</ACCTNAME>"; i++;
                // The same Currency value fills both the payer and the beneficiary currency.
                PaymentXmlLines[i] = "     <CURSYM>" + PaymentDataTable.Rows[row]["Currency"].ToString().Trim() + "</CURSYM>"; i++;
                PaymentXmlLines[i] = "     <BANKID></BANKID>"; i++;
                PaymentXmlLines[i] = "     <BANKNAME></BANKNAME>"; i++;
                PaymentXmlLines[i] = "     <BANKACCTINTERMED></BANKACCTINTERMED>"; i++;
                PaymentXmlLines[i] = "    </BANKACCTTO>"; i++;
                PaymentXmlLines[i] = "    <MEMO>" + System.Security.SecurityElement.Escape(PaymentDataTable.Rows[row]["Nomination"].ToString().Trim()) + "</MEMO>"; i++;
                PaymentXmlLines[i] = "    <STATUS>"; i++;
                PaymentXmlLines[i] = "    <CODE></CODE>"; i++;
                PaymentXmlLines[i] = "    <SEVERITY></SEVERITY>"; i++;
                PaymentXmlLines[i] = "    <MESSAGE></MESSAGE>"; i++;
                PaymentXmlLines[i] = "    </STATUS>"; i++;
                PaymentXmlLines[i] = "   </PMTINFO>"; i++;
                PaymentXmlLines[i] = " </PMTRQ>"; i++;

            }
            // No increment follows, because the closing tag takes the last slot of the array.
            PaymentXmlLines[i] = "</PMTTRNRQ>"; 

            try
            {
                // The file is written first and then read back by GetTransactions, so the request
                // body is exactly what was saved in the result folder. A missing folder throws
                // here, and the catch below reports it.
                System.IO.File.WriteAllLines(ResultFilePath + "\\Payment.xml", PaymentXmlLines);
                BankCustomersServiceClient service = new BankCustomersServiceClient();
                // Credentials come from the application's appSettings; a missing key yields null.
                service.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["ServiceUserName"];
                service.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["ServicePassword"];

                AddTransactionsRequest request = new AddTransactionsRequest();
                // new Guid throws FormatException for a malformed GUID string, and the catch below
                // turns that into RetCode 1.
                request.CustomerId = new Guid(GUID);
                request.Xml = GetTransactions(ResultFilePath, "Payment.xml");
                request.OtpCode = SMScode;
                AddTransactionsResponse resp = service.AddTransactions(request);

                // Each call raises one event when a handler is attached: RetCode 0 on success,
                // otherwise RetCode 1 with the service error text or the exception message.
                if (resp.Success)
                {
                    if (PrivoLiaConnectionEvent != null)
                    {
                        PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(0, "ResultCode:OK");
                        OnPrivoLiaConnection(Args);
                    }
                    return;
                }

                // Reached only when Success is false; resp.Error is passed on unchanged, even when
                // it is null.
                if (PrivoLiaConnectionEvent != null)
                {
                    PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(1, resp.Error);
                    OnPrivoLiaConnection(Args);
                }

            }
            catch (Exception e)
            {
                if (PrivoLiaConnectionEvent != null)
                {
                    PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(1, e.Message);
                    OnPrivoLiaConnection(Args);
                }

            }
        }


        /// <summary>
        /// Path.Combine adds a directory separator only when one is needed, unlike the string
        /// concatenation used when the file is written.
        /// </summary>
        private static string GetTransactions(string ResultFilePath, string FileName)
        {
            string filePath = Path.Combine(ResultFilePath, FileName);
            return File.ReadAllText(filePath);
        }

        private void GetStatement(string GUID, string SMScode, string Account, string Currency, DateTime FromDate, DateTime ToDate, String FilePath,
                                  System.Data.DataTable DataTableForStatement,
                                  System.Data.DataTable DataTableForAccountBalance, System.Data.DataTable DataTableForCurrencyRate)
        {
            WriteResultXML ResultTables = new WriteResultXML();
            ResultTables.CreateDTForExportStatement(DataTableForStatement, DataTableForAccountBalance, DataTableForCurrencyRate);

            // Removes page dumps left by an earlier run from the working directory. The relative
            // Downloaded{i}.xml names below are written to the same place, so afterwards it holds
            // only this run's pages.
            foreach (string fileEntry in Directory.EnumerateFiles(Directory.GetCurrentDirectory(), @"Downloaded*.xml"))
            {
                File.Delete(fileEntry);
            }
            try
            {
                // Adds the ID column on first use. On a table that already has it, Add throws
                // DuplicateNameException, which is swallowed so the same table can be passed
                // again.
                DataTableForStatement.Columns.Add("ID", typeof(string));
            }
            catch
            {
            }

            BankCustomersServiceClient service = new BankCustomersServiceClient();
            service.ClientCredentials.UserName.UserName = ConfigurationManager.AppSettings["ServiceUserName"];
            service.ClientCredentials.UserName.Password = ConfigurationManager.AppSettings["ServicePassword"];

            // i numbers the pages, and LastRowNum is the offset sent to the service. With Count =
            // 1000, requests start at rows 0, 1000, 2000 and so on.
            int i = 0;
            int LastRowNum = 0;
            int Count = 1000;

            // Each break below follows one event when a handler is attached: either the final
            // result has been written, or the first failure has been reported.
            while (true)
            {
                if (i < 0) break;
                try
                {
                    GetStatementRequest request = new GetStatementRequest();
                    request.CustomerId = new Guid(GUID); 		// მომხმარებლის იდენტიფიკაცია ბანკის მხარეს
                    // Dates are rebuilt from year, month and day, so any time of day in the
                    // arguments is dropped.
                    request.StartDate = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day);
                    request.EndDate = new DateTime(ToDate.Year, ToDate.Month, ToDate.Day);
                    request.LastRowNum = LastRowNum;
                    request.Count = Count;
                    // The same SMS code goes with every page request.
                    request.OtpCode = SMScode;           // ერთ ჯერ გამოყენებადი კოდი სმს-ით
                    GetStatementResponse resp = service.GetStatement(request);
                    if (resp.Success)
                    {
                        DataSet ds = new DataSet();
                        StringReader stringReader = new StringReader(resp.Xml);
                        XmlTextReader xtr = new XmlTextReader(stringReader);
                        // With no resolver, the reader does not fetch external resources named in
                        // the response XML.
                        xtr.XmlResolver = null;

                        try
                        {
                            // ReadXml infers tables from the response, so the number and names of
                            // tables depend on what this page contained.
                            ds.ReadXml(xtr);

                            //For debugging
                            ds.WriteXml("Downloaded" + i + ".xml", XmlWriteMode.IgnoreSchema);

                            // Matching rows from every page are appended to the caller's statement
                            // table, which therefore grows across pages.
                            GetTableByAccount(Account, Currency, ds, DataTableForStatement, DataTableForAccountBalance, FromDate, ToDate);

                            //If no more rows were received the result is written and downloading stops, otherwise it is executed again.
                            if (!IsReceiveInfoExists(ds, Count))
                            {

                                // Only caller tables that have rows are saved, with schema. A
                                // DataTable can belong to one DataSet only, and Tables.Add throws
                                // ArgumentException for a table already owned by another; the
                                // catch reports that as RetCode 1.
                                try
                                {
                                    DataSet ds1 = new DataSet();
                                    if (DataTableForAccountBalance != null && DataTableForAccountBalance.Rows.Count != 0)
                                        ds1.Tables.Add(DataTableForAccountBalance);
                                    if (DataTableForStatement != null && DataTableForStatement.Rows.Count != 0)
                                        ds1.Tables.Add(DataTableForStatement);
                                    ds1.WriteXml(FilePath + @"\DorvotroBankResult.xml", XmlWriteMode.WriteSchema);
                                }
                                catch (Exception e)
                                {
                                    if (PrivoLiaConnectionEvent != null)
                                    {
                                        PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(1, e.Message);
                                        OnPrivoLiaConnection(Args);
                                    }
                                    break;
                                }
                                
                                if (PrivoLiaConnectionEvent != null)
                                {
                                    PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(0, "ResultCode:OK");
                                    OnPrivoLiaConnection(Args);
                                }
                                break;
                            }

                        }

                        catch (Exception e)
                        {
                            // Covers parse, file and fill failures of this page, for example a
                            // DOC_DATE too short for FillEntry's Substring calls.
                            if (PrivoLiaConnectionEvent != null)
                            {
                                PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(1, e.Message);
                                OnPrivoLiaConnection(Args);
                            }
                            break;
                        }


                    }
                    else
                    {
                        // A failed response is reported with RetCode 1, with or without an error text.
                        if (PrivoLiaConnectionEvent != null)
                        {
                            PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(1, resp.Error);
                            OnPrivoLiaConnection(Args);
                        }
                        break;
                    }

                }
                catch (Exception e)
                {
                    if (PrivoLiaConnectionEvent != null)
                    {
                        PrivoLiaConnectionArgs Args = new PrivoLiaConnectionArgs(1, e.Message);
                        OnPrivoLiaConnection(Args);
                    }
                    break;
                }
                // Reached only after a page that had rows, so the next request asks for the
                // following block.
                i = i + 1;
                LastRowNum = i * Count;
            }
        }



        /// <summary>
        /// ამოწმებს, მიღებულია თუ არა ამონაწერის სტრიქონები
        /// </summary>
        /// <param name="DS">ამოწერები</param>
        /// <param name="BufferRowsCount">Server-იდან სწრაფი კომუნიკაციებისთვის შერჩეული ჩანაწერების რაოდენობა</param>
        private bool IsReceiveInfoExists(DataSet DS, int BufferRowsCount)
        {
            // Returns true only when a third table exists and holds at least one row. On a dataset
            // with fewer tables, indexing Tables[2] throws and the catch yields false. So a
            // 500-row page still returns true, and the empty page that follows ends the loop.
            try
            {
                if (DS.Tables[2] != null  && DS.Tables[2].Rows.Count > 0) return true;
                if (DS.Tables.Count < 3) return false;
                if (DS.Tables[2].Rows.Count < BufferRowsCount) return false;
            }
            catch
            {
            }
            return false;
        }





        /// <summary>
        /// გადმოწერილი ამონაწერიდან ავსებს ანგარიშის ამონაწერისა და ნაშთების ცხრილებს
        /// </summary>
        /// <param name="DSForShow">გადაწერილი ამოწერები</param>
        private void GetTableByAccount(string Account, string Currency, DataSet DSForShow,
                                       System.Data.DataTable DataTableForStatement,
                                       System.Data.DataTable DataTableForAccountBalance, DateTime FromDate, DateTime ToDate)
        {
            DataTable AccountInfo;
            if (DSForShow.Tables["ACCOUNT_INFO"] != null)
                AccountInfo = DSForShow.Tables["ACCOUNT_INFO"];
            else return;//If tabels are absent there is no data

            // Single quotes are doubled so the Select filter stays valid when a value contains
            // one. The account is trimmed here; the currency is not.
            DataRow[] AccountRows = AccountInfo.Select("ACCOUNT='" + Account.Trim().Replace("'", "''") + "' AND CCY='" + Currency.Replace("'", "''") + "'");

            // Entries are copied only when ACCOUNT_INFO lists this account in this currency;
            // otherwise the page adds nothing.
            if (AccountRows.Length > 0)
            {
                FillEntries(Account, Currency, DSForShow, DataTableForStatement);
                // The balance row comes from the first page that lists the account; later pages
                // skip it because the table is no longer empty. The four values are placed by
                // position, so their order must match the balance table's columns.
                if (DataTableForAccountBalance.Rows.Count == 0)
                {
                    DataTableForAccountBalance.Rows.Add(new object[] { FromDate.ToString("yyyy-MM-dd"), AccountRows[0]["START_BALANCE"].ToString(), ToDate.ToString("yyyy-MM-dd"), AccountRows[0]["END_BALANCE"].ToString() });
                }
            }
        }

        /// <summary>
        /// მონაწილეობას იღებს GetTableByAccount მეთოდში
        /// </summary>
        /// <param name="Account">ანგარიშის ნომერი რომლის მონაცემებსაც ეძებს ამონაწერიდან</param>
        /// <param name="DSForShow">გადაწერილი ამოწერები</param>
        private void FillEntries(string Account, string Currency, DataSet DSForShow, System.Data.DataTable DataTableForStatement)
        {
            // Copies every PMTINFO row in the given currency where the account is on the debit or
            // the credit side. Comparisons are exact string matches without trimming.
            DataTable PMTINFO = DSForShow.Tables["PMTINFO"];
            if (PMTINFO != null)
            {
                foreach (DataRow Dr in PMTINFO.Rows)
                {
                    if (Dr["CCY"].ToString() == Currency)
                    {
                        // If this specified account is in debit or credit
                        if (Dr["DEBIT"].ToString() == Account || Dr["CREDIT"].ToString() == Account)
                        {
                            FillEntry(Account, Dr, DataTableForStatement, PMTINFO);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// ამონაწერის ცხრილს უმატებს ერთ სტრიქონს
        /// </summary>
        /// <param name="Account">ანგარიშის ნომერი რომლის მონაცემებსაც ეძებს ამონაწერიდან</param>
        /// <param name="DR">სტრიქონი რომლის ინფორმაციასაც ამზადებს ამონაწერის ცხრილისთვის</param>
        private void FillEntry(string Account, DataRow DR,
                               System.Data.DataTable DataTableForStatement, DataTable Entries)
        {
            // A blank row is added first and then filled by index, so any column not set below
            // keeps its default value.
            int NewRowIndex = DataTableForStatement.Rows.Count;
            DataTableForStatement.Rows.Add(new object[] { });
            DataRow NewRow = DataTableForStatement.Rows[NewRowIndex];
            // DOC_DATE is read as year from the first four characters, month from the next two and
            // day from the two after, joined with hyphens. A value shorter than eight characters
            // makes Substring throw ArgumentOutOfRangeException, which ends the download with
            // RetCode 1.
            NewRow["Date"] = DR["DOC_DATE"].ToString().Substring(0, 4) + "-" + DR["DOC_DATE"].ToString().Substring(4, 2) + "-" + DR["DOC_DATE"].ToString().Substring(6, 2);
            DataTableForStatement.Rows[NewRowIndex]["Doc"] = DR["DOC_NUM"].ToString();                 // "Document"
            // The amount goes to the side the account is on, and the other side gets 0.00. An
            // account on both sides gets the amount in both columns.
            DataTableForStatement.Rows[NewRowIndex]["DebitAmount"] = (DR["DEBIT"].ToString() == Account ? DR["AMOUNT"].ToString() : "0.00");
            DataTableForStatement.Rows[NewRowIndex]["CreditAmount"] = (DR["CREDIT"].ToString() == Account ? DR["AMOUNT"].ToString() : "0.00");
            // The corresponding account and party details come from the opposite side: receiver
            // fields when the account paid, sender fields when it received. Each optional column
            // is copied only if this page's PMTINFO table has it.
            if (DR["DEBIT"].ToString() == Account)
            {
                DataTableForStatement.Rows[NewRowIndex]["CorAccount"] = DR["CREDIT"].ToString();                     // "Corresponding account"
                if (ColumnExists("RECEIVER_ACC_NAME", Entries)) DataTableForStatement.Rows[NewRowIndex]["Receiver"] = DR["RECEIVER_ACC_NAME"].ToString();
                if (ColumnExists("RECEIVER_TAX_CODE", Entries)) DataTableForStatement.Rows[NewRowIndex]["ReceiverCode"] = DR["RECEIVER_TAX_CODE"].ToString();
                if (ColumnExists("RECEIVER_BANK_CODE", Entries)) DataTableForStatement.Rows[NewRowIndex]["ReceiverBankeCode"] = DR["RECEIVER_BANK_CODE"].ToString();
            }
            else
            {
                DataTableForStatement.Rows[NewRowIndex]["CorAccount"] = DR["DEBIT"].ToString();                     // "Corresponding account"
                if (ColumnExists("SENDER_ACC_NAME", Entries)) DataTableForStatement.Rows[NewRowIndex]["Sender"] = DR["SENDER_ACC_NAME"].ToString();
                if (ColumnExists("SENDER_TAX_CODE", Entries)) DataTableForStatement.Rows[NewRowIndex]["SenderCode"] = DR["SENDER_TAX_CODE"].ToString();
                if (ColumnExists("SENDER_BANK_CODE", Entries)) DataTableForStatement.Rows[NewRowIndex]["SenderBankeCode"] = DR["SENDER_BANK_CODE"].ToString();
            }
            DataTableForStatement.Rows[NewRowIndex]["Comment"] = DR["DESCRIP"].ToString();                           // "Comment"
            try  
            {
                // When this page has no OP_MUN column, the indexer throws and the empty catch
                // leaves ID unset.
                DataTableForStatement.Rows[NewRowIndex]["ID"] = DR["OP_MUN"].ToString();                           // "ID"
            } catch {
            }

        }

        /// <summary>
        /// Names are compared with ordinal, case-sensitive equality, so a column that differs only
        /// in case counts as absent.
        /// </summary>
        private bool ColumnExists(string ColName, DataTable DT)
        {
            foreach (DataColumn DC in DT.Columns)
            {
                if (ColName == DC.ColumnName) return true;
            }
            return false;
        }
        /// <summary>
        /// შეცდომების ცხრილს უმატებს ერთ სტრიქონს
        /// </summary>
        /// <param name="Index">სტრიქონის ნომერი რომელიც გადაგზავნა შეცდომაზე</param>
        /// <param name="ResultCode">კონტროლის მიერ გენერირექბული კოდი</param>
        /// <param name="ResultDescription">კონტროლის მიერ გენერირექბული შეცდომის ტექსტი</param>
        private void FillErrorDT(int Index, String ResultCode, string ResultDescription)
        {
            // Columns are created on the first call; every row then holds index, code and
            // description in that order.
            if (ErrorDT.Columns.Count == 0)
            {

                ErrorDT.Columns.Add("Index", typeof(int));

                ErrorDT.Columns.Add("ResultCode", typeof(string));

                ErrorDT.Columns.Add("Error ", typeof(string));
            }
            ErrorDT.Rows.Add(new object[] { Index, ResultCode, ResultDescription });
        }

        /// <summary>
        /// თუ ობიექტის სტრიქონული თვისების მნიშვნელობა NULL-ია ჩაწერას უკეთებს ""-ს
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="instance"></param>
        private static void NullsToEmptyString<T>(T instance)
        {
            // Walks the public properties of the runtime type, not of T, and a null instance
            // throws here. GetProperty with typeof(string) returns null for a property of any
            // other type, so only string properties are changed. A null string property without a
            // setter makes SetValue throw.
            Type type = instance.GetType();
            //get all properties
            PropertyInfo[] PIList = type.GetProperties();
            foreach (PropertyInfo thisProperty in PIList)
            {
                //assume property is of type string
                PropertyInfo theStringProperty = type.GetProperty(thisProperty.Name, typeof(string));
                if (theStringProperty != null)
                {
                    string val = (string)theStringProperty.GetValue(instance);
                    if (val == null)
                    {
                        theStringProperty.SetValue(instance, "");
                    }
                }
            }
        }


        public string GetRegistry(string ValueName, string DefaultValue = "", bool CreateIfNotExists = false)
        {
            // Reads from HKEY_CURRENT_USER\DorvotroAccounting, a different key from the
            // Software\QualeDex key used below.
            string value = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\DorvotroAccounting", ValueName, null);
            if (value == null)
                 {
                value = DefaultValue;
                // The default is written back only with CreateIfNotExists, which also creates the
                // key if needed, so the next read finds the value.
                if (CreateIfNotExists)
                {
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\DorvotroAccounting", ValueName, DefaultValue);
                }
            }
            return value;
        }



        /// <summary>
        /// Returns false only when UserGUID is stored as something other than bytes; the caller can
        /// read ExceptionMessage.
        /// </summary>
        public bool GetUserproperties(ref string UserGUID, ref bool SaveProperties)
        {
            // The outputs start as an empty GUID and SaveProperties true, which is what the caller
            // gets when nothing is stored yet.
            UserGUID = ""; SaveProperties = true;

            // CreateSubKey opens the key or creates it, so the first run gets an empty key instead
            // of null.
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"Software\QualeDex");
            // SetUserGUID stores the flag from a bool, which the registry keeps as the text True
            // or False, so bool.Parse can read it back. Any other text throws FormatException
            // outside the try.
            if (regKey.GetValue("SaveProperties") != null)
                SaveProperties = bool.Parse(regKey.GetValue("SaveProperties").ToString());

            byte[] UserGUIDByte = new byte[0];
            try
            {
                object o = regKey.GetValue("UserGUID");
                // The key is closed before the cast, so a failed cast returns false with the key
                // already closed.
                regKey.Close();
                UserGUIDByte = (byte[])o;
            }
            catch (Exception e)
            {
                ExceptionMessage = e.Message;
                return false;
            }

            // An absent value casts to null, and an empty array means saving was turned off; both
            // leave UserGUID empty.
            if (UserGUIDByte != null && UserGUIDByte.Length > 0)
            {
                // Decoded as ASCII to match SetUserGUID; any byte above 127 comes back as a
                // question mark.
                UserGUID = System.Text.Encoding.ASCII.GetString(UserGUIDByte);
            }
            return true;
        }

        public void SetUserGUID(string UserGUID, bool SaveProperties)
        {
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"Software\QualeDex");
            
            // With saving on, the GUID is kept as its ASCII bytes. With saving off, an empty array
            // replaces any stored GUID, so GetUserproperties then returns an empty one.
            if (SaveProperties)
            {
                regKey.SetValue("SaveProperties", SaveProperties);
                byte[] UserGUIDByte = System.Text.Encoding.ASCII.GetBytes(UserGUID);
                regKey.SetValue("UserGUID", UserGUIDByte);
            }
            else
            {
                regKey.SetValue("SaveProperties", false);
                regKey.SetValue("UserGUID", new byte[0]);
            }
            regKey.Close(); //Close the Registry
        }




        /// <summary>
        /// Flashes a red frame three times, 100 ms per phase, which makes five sleeps or about half
        /// a second of blocking on the calling thread. The frame is drawn directly on the control
        /// and is not part of its own painting, so the next repaint clears any leftover.
        /// </summary>
        public void AlarmIsReaqired(System.Windows.Forms.Control Ctrl, bool SetFocus = true)
        {
            Color OriginalColor = Ctrl.BackColor;
            PaintRectangle(Ctrl, Color.Red);
            Thread.Sleep(100);
            PaintRectangle(Ctrl, OriginalColor);
            Thread.Sleep(100);
            PaintRectangle(Ctrl, Color.Red);
            Thread.Sleep(100);
            PaintRectangle(Ctrl, OriginalColor);
            Thread.Sleep(100);
            PaintRectangle(Ctrl, Color.Red);
            Thread.Sleep(100);
            PaintRectangle(Ctrl, OriginalColor);
            if (SetFocus) Ctrl.Focus();
        }

        /// <summary>
        /// Draws through CreateGraphics, one pixel in from the top-left and six pixels smaller than
        /// the control: a 100×20 control gets a 94×14 frame at (1,1). Drawing failures, such as a
        /// disposed control, are swallowed and do not reach the caller.
        /// </summary>
        private void PaintRectangle(System.Windows.Forms.Control Ctrl, Color FrameColor, int PenWidth = 1)
        {
            try
            {
                System.Drawing.Graphics Gr = Ctrl.CreateGraphics();
                Rectangle Frame = new Rectangle(1, 1, Ctrl.Width - 6, Ctrl.Height - 6);

                Pen DrawingPen = new Pen(FrameColor, PenWidth);
                Gr.DrawRectangle(DrawingPen, Frame);

                DrawingPen.Dispose();
                Gr.Dispose();
            }
            catch
            {

            }
        }
    }
}
