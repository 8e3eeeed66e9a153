using System.Linq;
using System.Net.NetworkInformation;

namespace DNAFusionData.Utils
{
	/// <summary>
	/// Tells which route to DNA Fusion is open on this machine: the driver's port, which
	/// SocketSendEvent sends to, or MSMQ's.
	/// </summary>
	public static class DNAFusion
	{
		public static bool IsDriverRunning()
		{
			return IsListening(3560);
		}

		public static bool IsMsmqRunning()
		{
			return IsListening(1801);
		}

		private static bool IsListening(int port)
		{
			return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(endPoint => endPoint.Port == port);
		}
	}
}
