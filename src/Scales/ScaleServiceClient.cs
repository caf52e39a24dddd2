/*
 * Keeps one shared connection to the remote scale service and runs a ping check before each
 * operation. Connect builds the HTTP channel and binary-message proxy only when none exists, so
 * Host and Port must be set before the first call, and later changes take effect only after
 * Disconnect. Each wrapper first calls Ping, which reconnects once on failure, and throws an
 * Exception naming the URL when the service cannot be reached or Ping returns false.
 */
using System;
using RemObjects.SDK.Types;
using RemObjects.SDK;
using RemObjects.SDK.Server;
namespace SeltaTro.Scales
{
	/// <summary>
	/// Gives access to the remote scale service.
	/// </summary>
	public static class ScaleServiceClient
	{
		public static string URL
		{
			// Host and port are placed between the scheme and the /bin path, so Port 8099 gives
			// ":8099/bin" after the host. The URL is read when a channel is created and in the
			// connection-error messages.
			get { return String.Format( "http://{0}:{1}/bin", ScaleServiceClient.Host, ScaleServiceClient.Port); }
		}

		// The host and port that the server is listening to.
		private static string lHost;
		public static string Host
		{
			get { return ScaleServiceClient.lHost; }
			set { ScaleServiceClient.lHost = value; }
		}
		private static int lPort;
		public static int Port
		{
			get { return ScaleServiceClient.lPort; }
			set { ScaleServiceClient.lPort = value; }
		}

		/// <summary>
		/// This variable references the client channel class that is used to connect to the server object.
		/// </summary>
		private static RemObjects.SDK.IpHttpClientChannel lClientChannel = null;
		private static IScaleService lService;

		public static void Connect()
		{
			if (lClientChannel == null)
			{
				lClientChannel = new IpHttpClientChannel();
				lClientChannel.TargetUrl = ScaleServiceClient.URL;
				lService = CoScaleService.Create(new BinMessage(), lClientChannel);
			}
		}

		/// <summary>
		/// Disposes the channel if there is one and clears both fields, so the next Connect builds
		/// a new channel from the current URL.
		/// </summary>
		public static void Disconnect()
		{
			if (lClientChannel != null)
				lClientChannel.Dispose();
			lService = null;
			lClientChannel = null;
		}

		public static bool Ping()
		{
			try
			{
				ScaleServiceClient.Connect();
				return lService.Ping();
			}
			catch
			{
				// On any failure the connection is dropped and rebuilt and the ping is tried once
				// more; a second failure returns false instead of throwing.
				ScaleServiceClient.Disconnect();
				try
				{
					ScaleServiceClient.Connect();
					return lService.Ping();
				}
				catch
				{
					return false;
				}
			}
		}

		public static void ZeroScale(string scaleName)
		{
			// Every call costs a ping round trip before the operation, and errors raised by the
			// operation itself reach the caller unchanged.
			if (ScaleServiceClient.Ping() == true)
			{
				lService.ZeroScale(scaleName);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static void RebootScale()
		{
			if (ScaleServiceClient.Ping() == true)
			{
				lService.Reboot();
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static void AutoTare(string scaleName)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				lService.AutoTare(scaleName);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}


		public static double GetGross(string scaleName)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				return lService.GetGross(scaleName);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static double GetTare(string scaleName)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				return lService.GetTare(scaleName);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static string GetUnits(string scaleName)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				return lService.GetUnits(scaleName);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static bool ReadInput(string Id)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				return lService.ReadInput(Id);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static void SetOutput(string Id, bool State)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				lService.SetOutput(Id,State);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}
		public static void SetTare(string scaleName, double Tare)
		{
			if (ScaleServiceClient.Ping() == true)
			{
				lService.SetTare(scaleName,Tare);
			}
			else
			{
				throw(new Exception(String.Format("Cannot connect to server: {0}", URL)));
			}
		}

	}
}
