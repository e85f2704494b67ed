using System.Data;

namespace QualeDex
{
    /// <summary>
    /// Prepares the caller's statement, balance and currency rate tables before a statement is
    /// downloaded; they are written together into DorvotroBankResult.xml.
    /// </summary>
    class WriteResultXML
    {
        public void CreateDTForExportStatement(DataTable DataTableForStatement, DataTable DataTableForAccountBalance, DataTable DataTableForCurrencyRate)
        {
            DataTableForStatement.Reset();
            DataTableForStatement.TableName = "Statement";
            foreach (string ColumnName in new string[] { "Date", "Doc", "DebitAmount", "CreditAmount", "CorAccount", "Receiver", "ReceiverCode", "ReceiverBankeCode",
                                                         "Sender", "SenderCode", "SenderBankeCode", "Comment" })
                DataTableForStatement.Columns.Add(ColumnName, typeof(string));

            // Filled in the order of GetTableByAccount's row: start date, start balance, end date, end balance.
            DataTableForAccountBalance.Reset();
            DataTableForAccountBalance.TableName = "AccountBalance";
            foreach (string ColumnName in new string[] { "StartDate", "StartBalance", "EndDate", "EndBalance" })
                DataTableForAccountBalance.Columns.Add(ColumnName, typeof(string));

            DataTableForCurrencyRate.Reset();
            DataTableForCurrencyRate.TableName = "CurrencyRate";
        }
    }
}
