namespace QualeDex.DorvotroApi
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://api.bank.example/ledger", ConfigurationName="DorvotroApi.IBankCustomersService")]
    public interface IBankCustomersService
    {
        
        [OperationContractAttribute(Action="http://api.bank.example/ledger/IBankCustomersService/AddTransactions", ReplyAction="http://api.bank.example/ledger/IBankCustomersService/AddTransactionsResponse")]
        AddTransactionsResponse AddTransactions(AddTransactionsRequest request);
        
        [OperationContractAttribute(Action="http://api.bank.example/ledger/IBankCustomersService/AddTransactions", ReplyAction="http://api.bank.example/ledger/IBankCustomersService/AddTransactionsResponse")]
        System.Threading.Tasks.Task<AddTransactionsResponse> AddTransactionsAsync(AddTransactionsRequest request);
        
        [OperationContractAttribute(Action="http://api.bank.example/ledger/IBankCustomersService/GetStatement", ReplyAction="http://api.bank.example/ledger/IBankCustomersService/GetStatementResponse")]
        GetStatementResponse GetStatement(GetStatementRequest request);
        
        [OperationContractAttribute(Action="http://api.bank.example/ledger/IBankCustomersService/GetStatement", ReplyAction="http://api.bank.example/ledger/IBankCustomersService/GetStatementResponse")]
        System.Threading.Tasks.Task<GetStatementResponse> GetStatementAsync(GetStatementRequest request);
        
        [OperationContractAttribute(Action="http://api.bank.example/ledger/IBankCustomersService/SendOtp", ReplyAction="http://api.bank.example/ledger/IBankCustomersService/SendOtpResponse")]
        SendOtpResponse SendOtp(SendOtpRequest request);
        
        [OperationContractAttribute(Action="http://api.bank.example/ledger/IBankCustomersService/SendOtp", ReplyAction="http://api.bank.example/ledger/IBankCustomersService/SendOtpResponse")]
        System.Threading.Tasks.Task<SendOtpResponse> SendOtpAsync(SendOtpRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OtpCheckResult", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public enum OtpCheckResult : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invalid = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Blocked = 2,
    }
}
