namespace Quanotra.Swissdec
{
    /// <summary>
    /// Client: this transmitter's own certificate (private key, signs requests and decrypts
    /// replies). Server: the distributor's public certificate (encrypts requests, verifies replies).
    /// </summary>
    public enum CertificateKind
    {
        Client,
        Server,
    }
}
