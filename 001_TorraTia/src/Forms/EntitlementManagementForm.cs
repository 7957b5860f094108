/*
 * Loads the user's entitlements from the service into the grid when the form is built, and lets
 * the user redeem a license key or delegate the selected entitlement. Each button opens its child
 * form, which reports back through RedeemEntitlement or DelegateEntitlement. These send
 * CMSPlugin.ServiceToken to the service and, on success, rebuild the grid from the returned
 * entitlement list. A selection change enables the delegate button according to the selected row's
 * status text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TorraTia.QARCService;

namespace TorraTia.Forms
{
    // Entitlements main form
    public partial class EntitlementManagementForm : Form
    {
        /// <summary>
        /// Non-null while a child form is open; the callbacks reset these so the buttons can open a
        /// new form later.
        /// </summary>
        LicenseKeyEntryForm entryForm;
        DelegateSelectionForm delegateForm;

        // Look up list of entitlements and populate the grid view
        public EntitlementManagementForm()
        {
            // Retrieve entitlements from the service
            InitializeComponent();
            EntitlementResponse entitlementResponse = CMSPlugin.ServiceClient.GetEntitlements(
                    new EntitlementRequest { Token = CMSPlugin.ServiceToken });

            // On failure the grid stays empty and only the service message is shown.
            if (entitlementResponse.Status == QARCResponse.ResponseStatus.Success)
                UpdateEntitlements(entitlementResponse.Entitlements);
            else
                MessageBox.Show(entitlementResponse.Message, "Error retrieving entitlements");
        }

        // Handle the redeem button
        private void redeemEntitlementButton_Click(object sender, EventArgs e)
        {
            // A second click brings the open window forward instead of opening another one.
            if (entryForm == null)
                entryForm = new LicenseKeyEntryForm(RedeemEntitlement);
            else
            {
                entryForm.BringToFront();
                entryForm.Focus();
            }
        }

        private void delegateButton_Click(object sender, EventArgs e)
        {
            if (delegateForm == null)
                delegateForm = new DelegateSelectionForm(DelegateEntitlement);
            else
            {
                delegateForm.BringToFront();
                delegateForm.Focus();
            }
        }

        // Service callback function
        private void RedeemEntitlement(Guid? key)
        {
            // The child form also calls back with null when it closes, including the close that
            // follows a submit, so a null key only clears the field.
            entryForm = null;
            if (key != null)
            {
                EntitlementRedemptionResponse response = CMSPlugin.ServiceClient.RegisterEntitlement(
                    new EntitlementRedemption {
                        Token = CMSPlugin.ServiceToken,
                        LicenseKey = key.Value
                    } );
                if (response.Status == QARCResponse.ResponseStatus.Success)
                {
                    UpdateEntitlements(response.Entitlements);
                    MessageBox.Show("You have successfully redeemed your entitlement for " + response.RedeemedItemName +
                        Environment.NewLine + "You will need to restart Revit to use the new content", "Registration Successful");
                }
                else
                    MessageBox.Show(response.Message, "Error registering entitlement");
            }
        }

        // Service callback function
        private void DelegateEntitlement(string targetUser)
        {
            // Same pattern as RedeemEntitlement: null means the window closed, and nothing is
            // sent.
            delegateForm = null;
            if (targetUser != null)
            {
                // The key comes from the selected row's Tag, set in UpdateEntitlements; with no
                // single selected row, Guid.Empty is sent.
                EntitlementDelegateResponse response = CMSPlugin.ServiceClient.DelegateEntitlement(
                    new EntitlementDelegateRequest
                    {
                        Token = CMSPlugin.ServiceToken,
                        LicenseKey = (Guid?)entitlementsGridView.SelectedRows.SingleOrDefault()?.Tag ?? Guid.Empty,
                        TargetUser = targetUser
                    }
                );
                if (response.Status == QARCResponse.ResponseStatus.Success)
                    UpdateEntitlements(response.Entitlements);
                else
                    MessageBox.Show(response.Message, "Error delegating entitlement");
            }
        }

        // Refresh the Datagridview of entitlements
        void UpdateEntitlements(EntitlementResponseItem[] entitlements)
        {
            // The grid is cleared and refilled, so it shows exactly the list the service returned
            // last.
            entitlementsGridView.Rows.Clear();
            int rowCount = 0;
            foreach (var entitlement in entitlements)
            {
                entitlementsGridView.Rows.Add(entitlement.EntitlementName, entitlement.EntitlementOrigin,
                    entitlement.EntitlementStatus, entitlement.EntitlementCreation.ToLocalTime(),
                    entitlement.EntitlementExpiry.ToLocalTime());
                // rowCount is the index of the row just added, so its Tag carries the entitlement
                // key used later for delegation.
                entitlementsGridView.Rows[rowCount++].Tag = entitlement.EntitlementKey;
            }
        }

        // Handle selection change
        private void entitlementsGridView_SelectionChanged(object sender, EventArgs e)
        {
            var selectedRow = entitlementsGridView.SelectedRows.SingleOrDefault();
            if (selectedRow != null)
            {
                // Cells[2] is the status column, the third one added in the designer.
                var selectedType = (string)selectedRow.Cells[2].Value;
                // For example, "Active (Unassigned)" enables the button, while any status without
                // either text disables it.
                delegateButton.Enabled = selectedType.Contains("Active (Delegated") || selectedType.Contains("Active (Unassigned)");
            }
            else
                delegateButton.Enabled = false;
        }
    }
}
