/*
 * Runs InvMdService under the Topshelf host, mapping the host's start and stop events onto its
 * async methods by blocking until each finishes.
 */
using System.Threading.Tasks;
using Topshelf;

namespace InvMdService
{
    internal class Program
    {
        public static async Task Main(string[] args)
        {
            HostFactory.Run(x =>
            {
                x.Service<InvMdService>(s =>
                {
                    s.ConstructUsing(name => new InvMdService());
                    // Blocking here stops Topshelf from treating the service as started before the
                    // asynchronous start has finished.
                    s.WhenStarted(tc => tc.Start().GetAwaiter().GetResult());
                    s.WhenStopped(tc => tc.Stop().GetAwaiter().GetResult());
                });
                x.RunAsPrompt();

                x.SetDescription("dnaFusion Inovonics Mobile Duress Driver");
                x.SetDisplayName("dnaFusion Inovonics Mobile Duress Driver");
                x.SetServiceName("PrilaRio.dnaFusion.Inovonics");

            });
        }
    }
}
