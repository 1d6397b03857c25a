/*
 * Checks frmMain's event handlers without showing the form: each test sets a control property or
 * fires a focus event, then reads other controls and the static Global fields those handlers
 * write. xUnit builds a new form for each test and disposes it afterwards. The "Global" collection
 * stops these tests running in parallel with other classes that share the same static state.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace POTA_ADI_File_Cleaner.Tests
{
    /// <summary>
    /// Drives frmMain through its controls, raising their events the way a user does.
    /// </summary>
    [Collection("Global")]
    public class FormTests : IDisposable
    {
        private readonly frmMain form = new frmMain();

        public void Dispose()
        {
            form.Dispose();
        }

        private T Find<T>(string name) where T : Control
        {
            // Searching all children reaches controls inside containers; indexing [0] throws when
            // no control has the name, so a renamed control fails the test here.
            return (T)form.Controls.Find(name, true)[0];
        }

        private void LeaveParkBox(string parkReference)
        {
            var parkBox = Find<TextBox>("tbxPotaReference");
            parkBox.Text = parkReference;
            // Setting Text alone raises no focus event, and OnLostFocus is protected, so
            // reflection calls it to raise LostFocus as if the user had tabbed away.
            typeof(Control).GetMethod("OnLostFocus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(parkBox, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ParkBox_OffersTheListForItsPrefixAndNoneForOthers()
        {
            var stateList = Find<ComboBox>("ddlState");

            LeaveParkBox("K-0001");
            Assert.True(stateList.Enabled);
            Assert.Contains("MA - Massachusetts", stateList.Items.Cast<string>());
            Assert.Equal("US State or Territory:", Find<Label>("lblState").Text);

            // The lower-case "ve" prefix still yields the Canadian list.
            LeaveParkBox("ve-0001");
            Assert.True(stateList.Enabled);
            Assert.Contains("ON - Ontario", stateList.Items.Cast<string>());
            Assert.DoesNotContain("MA - Massachusetts", stateList.Items.Cast<string>());

            // A state is seeded first so the check after leaving shows that a prefix with no list
            // clears an earlier choice.
            Global.US_State = "ON";
            LeaveParkBox("G-0001");
            Assert.False(stateList.Enabled);
            Assert.Equal(string.Empty, Global.US_State);
        }

        [Fact]
        public void ClubBox_EnablesOperatorFieldsAndLeavingItDropsTheOperator()
        {
            var clubBox = Find<CheckBox>("cbxClubActivation");
            var operatorBox = Find<TextBox>("tbxOperatorCallSign");
            var operatorOverwrite = Find<CheckBox>("cbxOverwriteOperatorCallSign");

            clubBox.Checked = true;
            Assert.True(operatorBox.Enabled);
            Assert.True(operatorOverwrite.Enabled);

            // Both the overwrite flag and the operator call are set before unchecking, so the
            // asserts show that unchecking club activation resets them.
            operatorOverwrite.Checked = true;
            Global.OperatorCallSign = "N2XYZ";
            clubBox.Checked = false;
            Assert.False(operatorBox.Enabled);
            Assert.False(operatorOverwrite.Enabled);
            Assert.False(Global.OverWriteOperatorCallSign);
            Assert.True(string.IsNullOrEmpty(Global.OperatorCallSign));
        }

        [Fact]
        public void ForceOverwriteBoxes_SetTheirFlags()
        {
            // Club activation is checked first, as a user must, since the operator overwrite box
            // is enabled only while it is checked.
            Find<CheckBox>("cbxClubActivation").Checked = true;
            Find<CheckBox>("cbxOverwriteParkReference").Checked = true;
            Find<CheckBox>("cbxOverwriteStationCallSign").Checked = true;
            Find<CheckBox>("cbxOverwriteOperatorCallSign").Checked = true;

            Assert.True(Global.OverWritePotaReference);
            Assert.True(Global.OverWriteStationCallSign);
            Assert.True(Global.OverWriteOperatorCallSign);
        }
    }
}
