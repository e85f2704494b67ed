namespace QualeDex
{
    /// <summary>
    /// Subscribers receive the sender and connection details in PrivoLiaConnectionArgs.
    /// </summary>
    public delegate void PrivoLiaConnectionEventHandler(object sender, PrivoLiaConnectionArgs e);
}
