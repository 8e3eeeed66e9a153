/*
 * Wraps one MdIntegration created at construction and forwards Start and Stop to it
 * asynchronously.
 */
using System.Threading.Tasks;
using mdIntegration;

namespace InvMdService
{
    public class InvMdService
    {
        private readonly MdIntegration _invMdIntegration;

        public InvMdService()
        {
            _invMdIntegration = new MdIntegration();
        }

        public async Task<bool> Start()
        {
            await _invMdIntegration.Start();
            // True is returned only after Start completes; an exception from it propagates
            // instead.
            return true;
        }

        public async Task<bool> Stop()
        {
            await _invMdIntegration.Stop();
            return true;
        }
    }
}
