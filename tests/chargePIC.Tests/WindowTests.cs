/*
 * Drives the Windows Forms timeout calculator and main window directly: it fills in controls,
 * clicks buttons and reads the results back, and checks that saved calculator values carry over
 * into a new form.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace chargePIC.Tests
{
    // needs a display: run under Xvfb
    public class WindowTests
    {
        /// <summary>
        /// Also searches nested controls, and Single fails the test if the name matches no control
        /// or more than one.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Calls the protected OnKeyPress through reflection so the control's KeyPress handlers run
        /// without a keyboard; Handled set to true means the key was rejected.
        /// </summary>
        static bool KeyPressHandled(Control control, char key)
        {
            var e = new KeyPressEventArgs(key);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
            return e.Handled;
        }

        [Fact]
        public void TimeOutCalculatorListsTheRowsThatReachTheTimeOutAndKeepsItsValues()
        {
            using (var form = new TimeOutCalculForm())
            {
                form.Show();
                var fosc = Find<TextBox>(form, "FoscTextBox");
                var timeOut = Find<NumericUpDown>(form, "TimeOutNumericUpDown");
                var calculate = Find<Button>(form, "TimeOutCalculButton");
                var list = Find<ListView>(form, "TimeOutListView");
                Assert.True(KeyPressHandled(fosc, 'a'));
                Assert.False(KeyPressHandled(fosc, '5'));

                fosc.Text = "20000000";
                timeOut.Value = 20;
                calculate.PerformClick();
                var rows = list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(si => si.Text).ToArray()).ToList();
                Assert.Contains(new[] { "8", "16515", "255", "20.00" }, rows);
                Assert.All(rows, r =>
                {
                    // Rebuilds the timeout from each row as 4 / Fosc × r[0] × (65535 − r[1]) ×
                    // r[2]. For 8, 16515 and 255 this gives 2e-7 × 8 × 49020 × 255 ≈ 20.0002 s.
                    double t = 4 / 20e6 * int.Parse(r[0]) * (65535 - int.Parse(r[1])) * int.Parse(r[2]);
                    Assert.InRange(t, 20, 20.001);
                });

                // With Fosc empty, a click leaves the earlier rows in place.
                fosc.Text = "";
                calculate.PerformClick();
                Assert.Equal(rows.Count, list.Items.Count);

                fosc.Text = "4000000";
                timeOut.Value = 7;
                Find<CheckBox>(form, "SaveChangesCheckBox").Checked = true;
                form.Close();
            }
            // The new form shows the values saved while the checkbox was ticked at close, without
            // Show being called.
            using (var form = new TimeOutCalculForm())
            {
                Assert.Equal("4000000", Find<TextBox>(form, "FoscTextBox").Text);
                Assert.Equal(7, Find<NumericUpDown>(form, "TimeOutNumericUpDown").Value);
            }
        }

        [Fact]
        public void MainWindowOpensWithItsListsFilled()
        {
            using (var form = new MainForm())
            {
                form.Show();
                var device = Find<ComboBox>(form, "DeviceComboBox");
                Assert.Equal(new[] { "PIC16F87", "PIC16F88" }, device.Items.Cast<string>());
                // The first device is selected, and the log already holds its ID.
                Assert.Equal("PIC16F87", device.SelectedItem);
                Assert.Equal("None", Find<ComboBox>(form, "ParityComboBox").SelectedItem);
                Assert.Equal("One", Find<ComboBox>(form, "StopBitsComboBox").SelectedItem);
                Assert.Contains("PIC16F87: ID 0720", Find<RichTextBox>(form, "LogRichTextBox").Text);
                Assert.False(Find<Button>(form, "ConnectButton").Enabled);
            }
        }
    }
}
