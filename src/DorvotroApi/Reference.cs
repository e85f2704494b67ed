namespace QualeDex.DorvotroApi
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AddTransactionsRequest", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public partial class AddTransactionsRequest : object
    {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CustomerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OtpCode { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Xml { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AddTransactionsResponse", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public partial class AddTransactionsResponse : object
    {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Success { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetStatementRequest", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public partial class GetStatementRequest : object
    {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Count { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CustomerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndDate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LastRowNum { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OtpCode { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDate { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetStatementResponse", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public partial class GetStatementResponse : object
    {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Success { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Xml { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SendOtpRequest", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public partial class SendOtpRequest : object
    {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CustomerId { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SendOtpResponse", Namespace="http://schemas.datacontract.org/2004/07/DorvotroApi")]
    public partial class SendOtpResponse : object
    {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Error { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Success { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class BankCustomersServiceClient : System.ServiceModel.ClientBase<IBankCustomersService>, IBankCustomersService
    {
        
        public BankCustomersServiceClient()
        {
        }
        
        public AddTransactionsResponse AddTransactions(AddTransactionsRequest request)
        {
            return base.Channel.AddTransactions(request);
        }
        
        public System.Threading.Tasks.Task<AddTransactionsResponse> AddTransactionsAsync(AddTransactionsRequest request)
        {
            return base.Channel.AddTransactionsAsync(request);
        }
        
        public GetStatementResponse GetStatement(GetStatementRequest request)
        {
            return base.Channel.GetStatement(request);
        }
        
        public System.Threading.Tasks.Task<GetStatementResponse> GetStatementAsync(GetStatementRequest request)
        {
            return base.Channel.GetStatementAsync(request);
        }
        
        public SendOtpResponse SendOtp(SendOtpRequest request)
        {
            return base.Channel.SendOtp(request);
        }
        
        public System.Threading.Tasks.Task<SendOtpResponse> SendOtpAsync(SendOtpRequest request)
        {
            return base.Channel.SendOtpAsync(request);
        }
    }
}
