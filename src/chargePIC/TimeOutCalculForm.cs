/*
 * Searches for timer settings that give a requested timeout and lists every match in a dialog,
 * keeping the inputs in the application Settings. The constructor reloads the stored settings,
 * builds the controls and then copies the stored values into them, which replaces the designer
 * defaults. The button clears the list and runs the search on the UI thread, and each match goes
 * through ViewTimeOut, which alternates row colours using altLine. Closing the form writes the
 * inputs back when the save box is checked.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using chargePIC.Properties;

namespace chargePIC
{
    public partial class TimeOutCalculForm : Form
    {
        /// <summary>
        /// Flips after every row and is never reset, so the colour pattern of a new run carries on
        /// from where the last run stopped.
        /// </summary>
        internal bool altLine = false;
        private IContainer components = null;
        private Label label2;
        private ColumnHeader columnHeader4;
        private TextBox FoscTextBox;
        private NumericUpDown TimeOutNumericUpDown;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader2;
        private CheckBox SaveChangesCheckBox;
        private ListView TimeOutListView;
        private ColumnHeader columnHeader1;
        private Button TimeOutCalculButton;
        private Label label1;
        private Settings settings = Settings.Default;

        public TimeOutCalculForm()
        {
            // Reloading before InitializeControlValues makes the controls show the stored values
            // rather than any in-memory ones.
            settings.Reload();
            InitializeComponent();
            InitializeControlValues();
        }

        private void ViewTimeOut(ListViewItem lvi)
        {
            // Invoke runs the delegate on the list's UI thread; from the button click that is
            // already the current thread, so it runs inline and the form stays busy until the
            // search ends.
            TimeOutListView.Invoke(new EventHandler(delegate
            {
                // Without this the item's own style covers the sub-item colours, and the green
                // rows would not show.
                lvi.UseItemStyleForSubItems = false;
                foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
                    if (altLine)
                        lvsi.ForeColor = System.Drawing.Color.Green;
                TimeOutListView.Items.Add(lvi);
                altLine = !altLine;
            }));
        }

        private void TimeOutCalculate(float Fosc, int TO)
        {
            int prescaler;
            double ticks;
            int repeatCount;
            double Tos;
            // Tos = (4 / Fosc) * prescaler * ticks * repeatCount over 4 * 65536 * 255 steps; with
            // Fosc 4 and TO 20, prescaler 2, ticks 10 and repeat 1 give 20.00, so that row shows
            // 2, 65525, 1, 20.00.
            for (prescaler = 1; prescaler <= 8; prescaler *= 2)
            {
                for (ticks = 0; ticks < 65536; ticks++)
                {
                    for (repeatCount = 1; repeatCount < 256; repeatCount++)
                    {
                        Tos = (1 / (Fosc / 4)) * prescaler * ticks * repeatCount;
                        if ((Tos >= TO) && (Tos < TO + 0.001))
                        {
                            ListViewItem lvi = new ListViewItem(string.Format("{0:0}", prescaler));
                            // The column holds 65535 minus ticks, not ticks itself.
                            lvi.SubItems.Add(string.Format("{0:0}", 65535 - ticks));
                            lvi.SubItems.Add(string.Format("{0:0}", repeatCount));
                            lvi.SubItems.Add(string.Format("{0:0.00}", Tos));
                            ViewTimeOut(lvi);
                        }
                    }
                }
            }
        }

        private void InitializeControlValues()
        {
            FoscTextBox.Text = settings.OscillatorFrequency.ToString("0");
            TimeOutNumericUpDown.Value = settings.TimeOut;
            SaveChangesCheckBox.Checked = settings.SaveChangesTimeOut;
        }

        private void TimeOutCalculForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (SaveChangesCheckBox.Checked)
            {
                if (FoscTextBox.Text.Trim() != "")
                    settings.OscillatorFrequency = float.Parse(FoscTextBox.Text);
                settings.TimeOut = TimeOutNumericUpDown.Value;

            }
            // Stored whether or not the box is checked, so switching saving off is itself
            // remembered.
            settings.SaveChangesTimeOut = SaveChangesCheckBox.Checked;
            settings.Save();
        }

        private void FoscTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Accept only numbers, backspace and enter...
            char ch = e.KeyChar;
            // Keys.Back and Keys.Enter cast to characters 8 and 13; with no point or sign
            // accepted, the frequency is a whole number, matching the "0" format used to show it.
            if (!char.IsDigit(ch) && ch != (char)Keys.Back && ch != (char)Keys.Enter)
                e.Handled = true;
        }

        private void TimeOutCalculButton_Click(object sender, EventArgs e)
        {
            if (FoscTextBox.Text.Trim() != "")
            {
                TimeOutListView.Items.Clear();
                TimeOutListView.BeginUpdate(); //Mono lays the list out again at each row otherwise
                // Casting the decimal timeout to int drops any fraction.
                TimeOutCalculate(float.Parse(FoscTextBox.Text), (int)TimeOutNumericUpDown.Value);
                TimeOutListView.EndUpdate();
            }
        }
    }
}
