// Stand-in for the licensing service, a licence and sign-in server, which is not rebuilt: it hosts the add-in's own
// service contract on the loopback address given on its command line and refuses every session, entitlement, key,
// delegation and download, whatever it is sent. No setting changes that.
using System;
using System.ServiceModel;
using System.Threading;
using TorraTia.QARCService;

namespace LicensingService
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	class RefusingService : IEVSABEXService
	{
		const string Refusal = "The licensing service is not available here: nothing is granted.";

		public SessionResponse2 OpenSession2(SessionRequest2 request)
			=> new SessionResponse2 { Status = SessionResponse2.SessionStatus.Refused, Message = Refusal };

		public void CloseSession(SessionCloseRequest request) { }

		public EntitlementResponse GetEntitlements(EntitlementRequest request)
			=> new EntitlementResponse { Status = QARCResponse.ResponseStatus.Failure, Message = Refusal };

		public EntitlementRedemptionResponse RegisterEntitlement(EntitlementRedemption request)
			=> new EntitlementRedemptionResponse { Status = QARCResponse.ResponseStatus.Failure, Message = Refusal };

		public EntitlementDelegateResponse DelegateEntitlement(EntitlementDelegateRequest request)
			=> new EntitlementDelegateResponse { Status = QARCResponse.ResponseStatus.Failure, Message = Refusal };

		public MultibandFileResponse GetFileMultiband(FileRequest request)
			=> new MultibandFileResponse { Status = FileRequestStatus.NotAuthorized };

		public void RecordUse(UsageRequest request) { }
	}

	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length != 1 || !new Uri(args[0]).IsLoopback)
			{
				Console.Error.WriteLine("usage: LicensingService.exe http://127.0.0.1:PORT/Service.svc");
				return 2;
			}
			ServiceHost host = new ServiceHost(new RefusingService());
			host.AddServiceEndpoint(typeof(IEVSABEXService), new BasicHttpBinding(), args[0]);
			host.Open();
			Console.WriteLine("Licensing stand-in listening at " + args[0] + " (it refuses everything)");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
