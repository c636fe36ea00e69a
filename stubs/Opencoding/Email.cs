// Stand-in for the Opencoding console asset's e-mail message type.
namespace Opencoding.Shared.Utils
{
    public class Email
    {
    }
}
