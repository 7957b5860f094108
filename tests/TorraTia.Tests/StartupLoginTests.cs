using System;
using System.Linq;
using System.Windows.Forms;
using TorraTia.QARCService;
using Xunit;
using Auth = TorraTia.QARCService.SessionRequest2.AuthenticationInformation;

namespace TorraTia.Tests
{
	public class StartupLoginTests
	{
		[Fact]
		public void OnStartupConnectsToTheAddressThatTheSettingGives()
		{
			using (TestLicensingService service = new TestLicensingService())
			{
				new AddIn(service);
				Assert.Equal(new Uri(service.Address), CMSPlugin.ServiceClient.Endpoint.Address.Uri);
			}
		}

		[Fact]
		public void ARefusalShowsTheLoginFormAgainAndCancellingItEndsTheLoad()
		{
			using (TestLicensingService service = new TestLicensingService())
			{
				AddIn addIn = new AddIn(service);
				bool failureShown = false;
				ModalAnswers modal = addIn.Initialize(
					AddIn.LogIn("ann", "wrong"),
					box => box.Close(),
					login => { failureShown = AddIn.Find(login, "credFailLabel").Visible; login.DialogResult = DialogResult.Cancel; });

				Assert.Equal(new[] { "EVSABEX Log In", "Error Authenticating Account", "EVSABEX Log In" }, modal.Captions);
				Assert.True(failureShown);
				Assert.Single(service.Sent<SessionRequest2>());
				Assert.Equal("Plugin load cancelled", addIn.SplashStatus);
			}
		}

		[Fact]
		public void ASessionWithNoProductsEndsWithNoActiveEntitlementsAndCarriesTheStoreLogin()
		{
			using (TestLicensingService service = new TestLicensingService())
			{
				Guid token = Guid.NewGuid();
				AddIn addIn = AddIn.LoggedIn(service, token);

				Assert.Equal("No Active Entitlements Found", addIn.SplashStatus);
				Assert.Equal(token, CMSPlugin.ServiceToken);
				Auth auth = service.Sent<SessionRequest2>().Single().Authentication.Single();
				Assert.Equal(Auth.AuthenticationType.StoreLogin, auth.AuthType);
				Assert.Equal("ann", auth.Attributes[Auth.AuthenticationAttribute.Username]);
				Assert.Equal("secret", auth.Attributes[Auth.AuthenticationAttribute.Password]);
				Assert.False(new LoginAvailability().IsCommandAvailable(null, null));
			}
		}
	}
}
