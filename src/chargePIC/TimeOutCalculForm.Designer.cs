using System.ComponentModel;
using System.Windows.Forms;

namespace chargePIC
{
    public partial class TimeOutCalculForm : Form
    {
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimeOutCalculForm));
      this.label2 = new System.Windows.Forms.Label();
      this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
      this.FoscTextBox = new System.Windows.Forms.TextBox();
      this.TimeOutNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.SaveChangesCheckBox = new System.Windows.Forms.CheckBox();
      this.TimeOutListView = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.TimeOutCalculButton = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.TimeOutNumericUpDown)).BeginInit();
      this.SuspendLayout();
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // columnHeader4
      // 
      resources.ApplyResources(this.columnHeader4, "columnHeader4");
      // 
      // FoscTextBox
      // 
      resources.ApplyResources(this.FoscTextBox, "FoscTextBox");
      this.FoscTextBox.Name = "FoscTextBox";
      this.FoscTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(FoscTextBox_KeyPress);
      // 
      // TimeOutNumericUpDown
      // 
      resources.ApplyResources(this.TimeOutNumericUpDown, "TimeOutNumericUpDown");
      this.TimeOutNumericUpDown.Name = "TimeOutNumericUpDown";
      this.TimeOutNumericUpDown.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
      // 
      // columnHeader3
      // 
      resources.ApplyResources(this.columnHeader3, "columnHeader3");
      // 
      // columnHeader2
      // 
      resources.ApplyResources(this.columnHeader2, "columnHeader2");
      // 
      // SaveChangesCheckBox
      // 
      resources.ApplyResources(this.SaveChangesCheckBox, "SaveChangesCheckBox");
      this.SaveChangesCheckBox.Checked = true;
      this.SaveChangesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.SaveChangesCheckBox.Name = "SaveChangesCheckBox";
      this.SaveChangesCheckBox.UseVisualStyleBackColor = true;
      // 
      // TimeOutListView
      // 
      resources.ApplyResources(this.TimeOutListView, "TimeOutListView");
      this.TimeOutListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
      this.TimeOutListView.FullRowSelect = true;
      this.TimeOutListView.Name = "TimeOutListView";
      this.TimeOutListView.UseCompatibleStateImageBehavior = false;
      this.TimeOutListView.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // TimeOutCalculButton
      // 
      resources.ApplyResources(this.TimeOutCalculButton, "TimeOutCalculButton");
      this.TimeOutCalculButton.Name = "TimeOutCalculButton";
      this.TimeOutCalculButton.UseVisualStyleBackColor = true;
      this.TimeOutCalculButton.Click += new System.EventHandler(TimeOutCalculButton_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // TimeOutCalculForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label2);
      this.Controls.Add(this.FoscTextBox);
      this.Controls.Add(this.TimeOutNumericUpDown);
      this.Controls.Add(this.SaveChangesCheckBox);
      this.Controls.Add(this.TimeOutListView);
      this.Controls.Add(this.TimeOutCalculButton);
      this.Controls.Add(this.label1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TimeOutCalculForm";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(TimeOutCalculForm_FormClosed);
      ((System.ComponentModel.ISupportInitialize)(this.TimeOutNumericUpDown)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
