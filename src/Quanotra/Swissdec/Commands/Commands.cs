namespace Quanotra.Swissdec.Commands
{
    // The commands' namespace, as the command files import it; the commands themselves stand in
    // Quanotra.Swissdec.Transmitter.
}
