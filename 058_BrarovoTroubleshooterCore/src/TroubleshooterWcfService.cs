/*
 * Implements both service contracts. GetComputerInfo reports each product component with its
 * collector IDs, and CollectData turns a chosen set of those IDs into a zip stream built in
 * memory. ExecuteApplication runs a local file only after checking its RSA signature, then waits
 * for it to exit. TroubleshooterServiceLoop hosts the pipe endpoint and repeatedly multicasts this
 * machine's private IPv4 address and name. The static computerName and computerIpAddress are
 * shared between service calls and the loop.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using log4net;
using JetBrains.Annotations;
using Brarovo.Common.Deployment;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.DataCollectors;
using Brarovo.Troubleshooter.Core.Helper;
using Brarovo.Troubleshooter.Core.Multicast;
using Brarovo.Troubleshooter.Core.Extensions;
using Brarovo.Troubleshooter.Core.Contracts;

namespace Brarovo.Troubleshooter.Core
{
	public sealed class TroubleshooterWcfService : ITroubleshooterWcfService, ITroubleshooterPipeService
	{
		private static readonly ILog Log = LogManager.GetLogger( typeof(TroubleshooterWcfService) );

		/// <summary>
		/// Five seconds between announcements.
		/// </summary>
		public static readonly TimeSpan DefaultMulticastPeriod = new TimeSpan( 0, 0, 5 );
		/// <summary>
		/// Lies in the 224–239 range that IsMulticastIpv4 accepts.
		/// </summary>
		public const string DefaultMulticastIpAddress = @"224.7.8.9";
		public const int DefaultMulticastPort = 8511;

		/// <summary>
		/// Holds only modulus and exponent, so it can verify signatures but not create them.
		/// </summary>
		private const string PublicRSAKey =
			@"<RSAKeyValue><Modulus>i96Ha0XmzHD384tMwQQ/EOXBoNhdcL8GE4Ew92dx/6ttkdeEB8iT06/SS9y2QILzAdp+yrL+uLEGAF/vhqFlZ9Cswyw1PmXqqp3EVHl0OPnSEWrDbJYNm4bYHuYoarRs2xYnNkzG41b4sGJH8Rf5YDXjDo9gJLXJQb4lF9BFsVs=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		private const string temponaryArchiveName = "braratroTroubleshooterTemp.zip";

		private static string computerName;
		/// <summary>
		/// Remembers the last announced address, so a change is logged once rather than on every
		/// tick.
		/// </summary>
		private static IPAddress computerIpAddress;

		/// <summary>
		/// Builds new collector instances on each call. The keys must match the DataCollectorInfo
		/// IDs that GetComputerInfo advertises, because CollectData looks collectors up by those
		/// IDs.
		/// </summary>
		private static Dictionary<string, ICollector> GetCollectors()
		{
			var collectors = new Dictionary<string, ICollector>
			{
				{"FrontConfigs", new FrontConfigsCollector()},
				{"FrontLogs", new FrontLogsCollector()},
				{"FrontEntities", new FrontEntitiesCollector()},
				{"FrontEventsAndTransactions", new FrontEventsAndTransactionsCollector()},
				{"FrontPlugins", new FrontPluginsCollector()},
				{"FrontSynchronization", new FrontSynchronizationCollector()},
				{"BackOfficeLogs", new BackOfficeLogsCollector()},
				{"BackOfficeConfigs", new BackOfficeConfigsCollector()},
				{"RmsServerLogs", new RmsServerLogsCollector()},
				{"ChainOfficeLogs", new ChainOfficeLogsCollector()},
				{"ChainOfficeConfigs", new ChainOfficeConfigsCollector()},
				{"ChainServerLogs", new ChainServerLogsCollector()},
			};
			return collectors;
		}

		#region ITroubleshooterWcfService

		/// <summary>
		/// A component counts as installed if the installer reports it, or, for Front, BackOffice
		/// and ChainOffice, if any user profile holds the CashServer, RMS or Chain folder.
		/// RmsServer and ChainServer rely on the installer alone. Errors are logged and rethrown
		/// with their stack trace.
		/// </summary>
		public ComputerInfo GetComputerInfo()
		{
			var usersHelper = new UsersHelper();
			Log.Info( @"Start getting computer info" );
			try
			{
				computerName = Environment.MachineName;
				var computerInfo = new ComputerInfo {ComputerName = computerName};

				Log.Info( @"Start getting front info" );
				// The folder lookup is cached only inside this UsersHelper, which is created anew
				// for each call.
				bool isFrontInstalledLikeUser = usersHelper.AnyUserWithAppFolderExists( @"CashServer" );
				var front = new ComponentInfo
				{
					Id = @"Front",
					Name = @"Front",
					IsInstalled = InstallerHelper.IsFrontInstalled || isFrontInstalledLikeUser,
				};
				front.DataCollectors.Add( new DataCollectorInfo {Id = @"FrontConfigs", Name = @"Configs"} );
				front.DataCollectors.Add( new DataCollectorInfo {Id = @"FrontLogs", Name = @"Logs"} );
				front.DataCollectors.Add( new DataCollectorInfo {Id = @"FrontEntities", Name = @"Entities"} );
				front.DataCollectors.Add( new DataCollectorInfo
				{
					Id = @"FrontEventsAndTransactions",
					Name = @"Events and transactions"
				} );
				front.DataCollectors.Add( new DataCollectorInfo {Id = @"FrontPlugins", Name = @"Plugins"} );
				front.DataCollectors.Add( new DataCollectorInfo {Id = @"FrontSynchronization", Name = @"Synchronization"} );
				computerInfo.Components.Add( front );

				Log.Info( @"Start getting backOffice info" );
				bool isBackOfficeInstalledLikeUser = usersHelper.AnyUserWithAppFolderExists( @"RMS" );
				var backOffice = new ComponentInfo
				{
					Id = @"BackOffice",
					Name = @"BackOffice",
					IsInstalled = InstallerHelper.IsOfficeInstalled || isBackOfficeInstalledLikeUser,
				};
				backOffice.DataCollectors.Add( new DataCollectorInfo {Id = @"BackOfficeLogs", Name = @"Logs"} );
				backOffice.DataCollectors.Add( new DataCollectorInfo {Id = @"BackOfficeConfigs", Name = @"Configs"} );
				computerInfo.Components.Add( backOffice );

				Log.Info( @"Start getting rmsServer info" );
				var rmsServer = new ComponentInfo { Id = @"RmsServer", Name = @"RmsServer", IsInstalled = InstallerHelper.IsServerInstalled };
				rmsServer.DataCollectors.Add( new DataCollectorInfo { Id = @"RmsServerLogs", Name = @"Logs" } );
				computerInfo.Components.Add( rmsServer );

				Log.Info( @"Start getting chainOffice info" );
				bool isChainOfficeInstalledLikeUser = usersHelper.AnyUserWithAppFolderExists( @"Chain" );
				var chainOffice = new ComponentInfo
				{
					Id = @"ChainOffice",
					Name = @"ChainOffice",
					IsInstalled = InstallerHelper.IsChainOfficeInstalled || isChainOfficeInstalledLikeUser
				};
				chainOffice.DataCollectors.Add( new DataCollectorInfo { Id = @"ChainOfficeLogs", Name = @"Logs" } );
				chainOffice.DataCollectors.Add( new DataCollectorInfo { Id = @"ChainOfficeConfigs", Name = @"Configs" } );
				computerInfo.Components.Add( chainOffice );

				Log.Info( @"Start getting chainServer info" );
				var chainServer = new ComponentInfo
				{
					Id = @"ChainServer",
					Name = @"ChainServer",
					IsInstalled = InstallerHelper.IsChainServerInstalled
				};
				chainServer.DataCollectors.Add( new DataCollectorInfo { Id = @"ChainServerLogs", Name = @"Logs" } );
				computerInfo.Components.Add( chainServer );

				return computerInfo;
			}
			catch ( Exception ex )
			{
				Log.Error( ex.Message, ex );
				throw;
			}
		}

		/// <summary>
		/// Unknown IDs are skipped silently. A repeated ID adds the same collector instance twice.
		/// </summary>
		public Stream CollectData(CollectDataRequest request)
		{
			Log.Info( @"Start collecting data" );
			var usersHelper = new UsersHelper();
			var collectorParameters = new CollectorParameters( request.FromDate, request.ToDate );
			var selectedCollectors = new List<ICollector>();
			var allCollectors = GetCollectors();
			foreach ( var id in request.DataCollectorsId )
			{
				if ( allCollectors.ContainsKey( id ) )
				{
					selectedCollectors.Add( allCollectors[ id ] );
				}
			}
			var zipStream = new MemoryStream();
			// leaveOpen keeps the memory stream usable after the archive is disposed. The using
			// block must end before the rewind, because disposing the archive writes its closing
			// records.
			using ( var zipFile = new ZipArchive( zipStream, ZipArchiveMode.Create, leaveOpen : true ) )
			{
				var aggregateCollector = new AggregateCollector( selectedCollectors );
				aggregateCollector.Collect( usersHelper, collectorParameters, zipFile );
			}
			// The stream is returned rewound, so the reader starts at the first byte.
			zipStream.Position = 0;
			return zipStream;
		}

		public bool Ping()
		{
			return true;
		}

		/// <summary>
		/// Executes application file. Doesn't throw exceptions.
		/// </summary>
		/// <param name="path">Application path.</param>
		/// <param name="signature">RSA signature, encoded in base-64</param>
		/// <param name="parameters">Parameters, which will be sended to application.</param>
		/// <returns><see cref="RunApplicationResult"/>.</returns>
		public RunApplicationResult ExecuteApplication(string path, string signature, string parameters)
		{
			Log.InfoFormat( "Executing '{0}' with parameters '{1}'. Signature: '{2}'", path, parameters, signature );

			// Returns before any file is opened if the path does not exist.
			if (!File.Exists(path))
			{
				return new RunApplicationResult( RunApplicationResult.ExecuteApplicationResult.FileNotExists );
			}

			Process process;
			// The file is kept open without write or delete sharing until the process has started,
			// so the verified content is the content that gets executed.
			using ( var applicationStream = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.Read ) )
			{
				using ( var rsa = new RSACryptoServiceProvider() )
				{
					rsa.FromXmlString(PublicRSAKey);
					// Checks a PKCS#1 v1.5 signature over the SHA-512 hash of the entire file,
					// using the base-64 decoded signature. On a mismatch it returns before
					// anything is started.
					if ( !rsa.VerifyData( applicationStream, Convert.FromBase64String( signature ), HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1 ) )
					{
						Log.Warn("Executable signature is invalid.");
						return new RunApplicationResult( RunApplicationResult.ExecuteApplicationResult.SignatureIsInvalid );
					}
				}

				// Arguments are passed only when parameters is non-null.
				process = parameters != null
					? Process.Start( path, parameters )
					: Process.Start( path );
			}

			// Blocks the call until the program ends. Any non-zero exit code is returned with
			// CompletedWithCode, and zero gives Success.
			process.WaitForExit();
			if ( process.ExitCode != 0 )
			{
				Log.Warn("Application exited with code " + process.ExitCode);
				return new RunApplicationResult( RunApplicationResult.ExecuteApplicationResult.CompletedWithCode, process.ExitCode );
			}

			return new RunApplicationResult( RunApplicationResult.ExecuteApplicationResult.Success );
		}

		#endregion

		/// <summary>
		/// Runs until pauseEvent is set. WaitOne returns false on each timeout, so every period
		/// sends one datagram. Once the event is set, the loop ends and the multicast client and
		/// service host are disposed in that order.
		/// </summary>
		public static void TroubleshooterServiceLoop(ManualResetEvent pauseEvent, TimeSpan multicastPeriod, string multicastIpAddress, int multicastPort)
		{
			using (var serviceHost = new ServiceHost(typeof (TroubleshooterWcfService)))
			{
				// net.pipe endpoints accept only local callers, and only the pipe contract is
				// bound here.
				serviceHost.AddServiceEndpoint( typeof( ITroubleshooterPipeService ),
					new NetNamedPipeBinding(),
					@"net.pipe://localhost/TroubleshooterService/" );
				serviceHost.Open();

				using ( var multicatClient = new MulticastClient( multicastIpAddress, multicastPort ) )
				{
					multicatClient.Open();
					
					//Буфер для вещания на компьютерное имя
					computerName = Environment.MachineName;
					var computerNameLength = Encoding.UTF8.GetByteCount( computerName );
					// The datagram layout is: bytes 0–3 hold the IPv4 address, bytes 4–7 the
					// name's byte length as Int32 in machine byte order, and bytes 8 onward the
					// UTF-8 name. For the name PC1, that gives 3 name bytes and an 11-byte buffer.
					var buffer = new byte[computerNameLength + 8];
					// The buffer is sized from the UTF-8 byte count rather than the character
					// count, so names with multi-byte characters still fit.
					Encoding.UTF8.GetBytes(computerName, 0, computerName.Length, buffer, 8);
					//8-байтный буфер, первые 4 байта - адрес частной сети, вторые 4 байта - длина компьютерного имени
					var computerNameLengthBytes = BitConverter.GetBytes( computerNameLength );
					Array.Copy( computerNameLengthBytes, 0, buffer, 4, 4 );
					while ( !pauseEvent.WaitOne( multicastPeriod ) )
					{
						var privateNetworkIpv4Address = GetPrivateNetworkIpv4Address();
						if (privateNetworkIpv4Address == null)
						{
							// Throwing here ends the loop and disposes the client and host on the
							// way out.
							throw new Exception( @"Local computer doesn't have private network IPv4 address" );
						}
						if ( !privateNetworkIpv4Address.Equals( computerIpAddress ) )
						{
							Log.InfoFormat( @"Local private ip address: {0}", privateNetworkIpv4Address );
							computerIpAddress = privateNetworkIpv4Address;
						}
						//Записываем адрес частной сети
						var privateNetworkIpv4AddressBytes = privateNetworkIpv4Address.GetAddressBytes();
						// Only the first 4 bytes are rewritten on each tick. The name part stays
						// fixed while address changes are still sent.
						Array.Copy( privateNetworkIpv4AddressBytes, buffer, 4 );

						multicatClient.Send( buffer );
					}
				}
			}
		}

		/// <summary>
		/// Resolves this machine's own host name through DNS and picks the first address in 10/8,
		/// 172.16/12 or 192.168/16. Returns null if none matches.
		/// </summary>
		[CanBeNull]
		private static IPAddress GetPrivateNetworkIpv4Address()
		{
			var host = Dns.GetHostEntry(Dns.GetHostName());
			var ipAddress = host.AddressList.FirstOrDefault( ip => ip.IsPrivateNetworkIpv4() );
			return ipAddress;
		}
	}
}
