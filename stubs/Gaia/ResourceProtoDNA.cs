// Stand-in for the Gaia terrain asset's resource description, which the asset's ProtoDNAInst holds.
namespace Gaia
{
    public class ResourceProtoDNA
    {
    }
}
