/*
 * Runs the service against real ports. Alarms written to 3561 must arrive as framed events on a
 * driver listener at 3560, and a taken port 3561 must make the program's entry point fail.
 */
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace BackEnd.Tests
{
    [Collection("Fixed ports")]
    public class InvMdServiceTests
    {
        [Fact]
        public async Task AlarmsFromTheReceiverReachTheDriverAndMalformedLinesAreSkipped()
        {
            var service = new InvMdService.InvMdService();
            var driver = Ports.Listen(3560);
            try
            {
                Assert.True(await service.Start());
                using (var receiver = new TcpClient("127.0.0.1", 3561))
                {
                    // The middle line has no comma, so it is skipped and only two frames follow;
                    // disposing the client closes the connection.
                    receiver.GetStream().Write(Encoding.ASCII.GetBytes("P1,Lobby\nno location\nP2,Hall\n"));
                }

                foreach (var expected in new[] { "P1 Lobby", "P2 Hall" })
                {
                    // Each alarm arrives on its own connection, in the order the lines were sent.
                    var dnaEvent = Ports.EventOf(Ports.Receive(driver));
                    Assert.Equal(expected, dnaEvent["ID"].InnerText + " " + dnaEvent["HardwareDescription"].InnerText);
                }
            }
            finally
            {
                driver.Stop();
                await service.Stop();
            }
        }

        [Fact(Timeout = 10000)]
        public async Task StartFailureEndsTheProgramInsteadOfRunning()
        {
            var receiverPort = Ports.Listen(3561);
            try
            {
                var main = typeof(InvMdService.InvMdService).Assembly.EntryPoint;
                // Invoke wraps the SocketException from binding 3561 in a
                // TargetInvocationException; the Timeout fails the test if Main keeps running
                // instead.
                var failure = await Assert.ThrowsAsync<TargetInvocationException>(() => Task.Run(() => main.Invoke(null, new object[] { new string[0] })));
                Assert.IsType<SocketException>(failure.InnerException);
            }
            finally
            {
                receiverPort.Stop();
            }
        }
    }
}
