/*
 * Concrete NFC manager that adds nothing of its own, so all of its behaviour comes from
 * BaseNFCManager.
 */
using Rendarel.NFC;

namespace Rendarel.Services
{
    public class DefaultNFCManager : BaseNFCManager
    {
    }
}
