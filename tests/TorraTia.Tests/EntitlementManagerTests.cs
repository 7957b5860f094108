/*
 * Drives the entitlement manager form end to end against the loopback licensing service. Each test
 * logs in, runs the license management command to open the manager, clicks its buttons, and then
 * checks both the grid rows and the requests the service received. Tests that act replace the
 * service's Entitlements first, so the reply carries the list the grid should show next. Dispose
 * closes every open form and stops the service, so the next test, as tests run one at a time,
 * starts with no leftover windows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Telerik.WinControls.UI;
using TorraTia.Forms;
using TorraTia.QARCService;
using Xunit;

namespace TorraTia.Tests
{
	public sealed class EntitlementManagerTests : IDisposable
	{
		/// <summary>
		/// Shared by all tests, so each can check that its requests carry the token the login
		/// returned.
		/// </summary>
		static readonly Guid token = Guid.NewGuid();
		readonly TestLicensingService service = new TestLicensingService();
		readonly EntitlementManagementForm manager;
		readonly RadGridView grid;

		public EntitlementManagerTests()
		{
			// The order matters: row 0 is delegated, row 1 is plain active and row 2 is
			// unassigned, which the delegate-button test relies on.
			service.Entitlements = new[] { Item("Keynotes", "Active (Delegated to bob)"), Item("Archtype", "Active"), Item("Cloud", "Active (Unassigned)") };
			AddIn.LoggedIn(service, token);
			string message = "";
			Assert.Equal(Result.Succeeded, new LicenseManagementCommand().Execute(new ExternalCommandData(), ref message, new ElementSet()));
			manager = Open<EntitlementManagementForm>();
			grid = (RadGridView)AddIn.Find(manager, "entitlementsGridView");
		}

		public void Dispose()
		{
			// Copied first, since closing a form removes it from OpenForms during the loop.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				form.Close();
			service.Dispose();
		}

		static EntitlementResponseItem Item(string name, string status)
			=> new EntitlementResponseItem { EntitlementName = name, EntitlementOrigin = "Store", EntitlementStatus = status, EntitlementCreation = DateTime.UtcNow, EntitlementKey = Guid.NewGuid() };

		/// <summary>
		/// Single fails the test when no such form, or more than one, is open.
		/// </summary>
		static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().Single();

		string[] Names => grid.Rows.Select(r => (string)r.Cells[0].Value).ToArray();

		/// <summary>
		/// Clearing first leaves only the chosen row selected, so the form's selection handling
		/// sees exactly that row.
		/// </summary>
		void Select(int row)
		{
			grid.ClearSelection();
			grid.Rows[row].Selected = true;
		}

		void Delegate(int row, string user)
		{
			Select(row);
			((Button)AddIn.Find(manager, "delegateButton")).PerformClick();
			DelegateSelectionForm form = Open<DelegateSelectionForm>();
			AddIn.Find(form, "userEntryTextBox").Text = user;
			((Button)AddIn.Find(form, "submitButton")).PerformClick();
		}

		[Fact]
		public void ManageListsOneRowPerEntitlementWithItsKey()
		{
			Assert.Equal(new[] { "Product", "Origin", "Status", "Created", "Expiry" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
			Assert.Equal(new[] { "Keynotes", "Archtype", "Cloud" }, Names);
			// Each row's Tag holds its entitlement key, in the order the service returned them.
			Assert.Equal(service.Entitlements.Select(e => (object)e.EntitlementKey), grid.Rows.Select(r => r.Tag));
			Assert.Equal(token, service.Sent<EntitlementRequest>().Single().Token);
		}

		[Fact]
		public void DelegateIsEnabledOnlyOnDelegatedOrUnassignedRows()
		{
			Button delegateButton = (Button)AddIn.Find(manager, "delegateButton");
			Select(0);
			Assert.True(delegateButton.Enabled);
			Select(1);
			Assert.False(delegateButton.Enabled);
			Select(2);
			Assert.True(delegateButton.Enabled);
		}

		[Fact]
		public void RegisterKeyKeepsTheFormOpenOnTextThatIsNoKeyAndSendsAKey()
		{
			Guid key = Guid.NewGuid();
			using (ModalAnswers modal = new ModalAnswers())
			{
				((Button)AddIn.Find(manager, "redeemEntitlementButton")).PerformClick();
				LicenseKeyEntryForm entry = Open<LicenseKeyEntryForm>();
				// Text that does not parse as a key must leave the entry form open and send
				// nothing.
				AddIn.Find(entry, "keyEntryTextBox").Text = "no key";
				((Button)AddIn.Find(entry, "submitButton")).PerformClick();
				Assert.True(entry.Visible);
				Assert.Empty(service.Sent<EntitlementRedemption>());

				// Set before the valid submit so the redemption reply replaces the grid with this
				// single row.
				service.Entitlements = new[] { Item("Titleblock", "Active") };
				AddIn.Find(entry, "keyEntryTextBox").Text = key.ToString();
				((Button)AddIn.Find(entry, "submitButton")).PerformClick();
				Assert.False(entry.Visible);
				Assert.Equal(new[] { "Registration Successful" }, modal.Captions.Where(c => c != ""));
			}
			EntitlementRedemption sent = service.Sent<EntitlementRedemption>().Single();
			Assert.Equal(key, sent.LicenseKey);
			Assert.Equal(token, sent.Token);
			Assert.Equal(new[] { "Titleblock" }, Names);
		}

		[Fact]
		public void DelegateSendsTheSelectedRowsKeyAndTheTypedUser()
		{
			// Read before the list is replaced, because the request must carry the key of the row
			// that was selected.
			Guid key = service.Entitlements[2].EntitlementKey;
			service.Entitlements = new[] { Item("Cloud", "Active (Delegated to carl)") };
			Delegate(2, "carl@example.com");

			EntitlementDelegateRequest sent = service.Sent<EntitlementDelegateRequest>().Single();
			Assert.Equal(key, sent.LicenseKey);
			Assert.Equal("carl@example.com", sent.TargetUser);
			Assert.Equal(token, sent.Token);
			Assert.Equal(new[] { "Cloud" }, Names);
		}

		[Fact]
		public void ARefusalLeavesTheListAsItWas()
		{
			// With Failure, the delegate reply is refused, one error box appears, and the grid
			// keeps its three rows.
			service.Status = QARCResponse.ResponseStatus.Failure;
			using (ModalAnswers modal = new ModalAnswers())
			{
				Delegate(0, "carl@example.com");
				Assert.Equal(new[] { "Error delegating entitlement" }, modal.Captions);
			}
			Assert.Equal(new[] { "Keynotes", "Archtype", "Cloud" }, Names);
		}
	}
}
