namespace QuadeRio
{
    /// <summary>
    /// The program's resources: the address that the help mail link writes to.
    /// </summary>
    internal static class Resources
    {
        internal static string LotusToOutlookInfoEmail
        {
            get { return "info@example.com"; }
        }
    }
}
