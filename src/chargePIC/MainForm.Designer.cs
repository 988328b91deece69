using System.Windows.Forms;

namespace chargePIC
{
    public partial class MainForm : Form
    {
    private System.ComponentModel.IContainer components = null;
    private Label label1;
    private ComboBox PortNameComboBox;
    private Label label2;
    private ComboBox BaudRateComboBox;
    private Label label3;
    private ComboBox DataBitsComboBox;
    private Label label4;
    private ComboBox ParityComboBox;
    private Label label5;
    private ComboBox StopBitsComboBox;
    private Button OpenPortButton;
    private Button ConnectButton;
    private Label label6;
    private ComboBox DeviceComboBox;
    private Button ImportHexButton;
    private Button ViewProgMemButton;
    private Button ViewEEPROMButton;
    private Button ReadMemButton;
    private Button ReadEEPROMButton;
    private Button WriteProgButton;
    private Button WriteEEPROMButton;
    private Button RunButton;
    private Button TimeOutCalculatorButton;
    private ProgressBar ProgressBar;
    private ListView MemListView;
    private ListView HexListView;
    private RichTextBox LogRichTextBox;
    private ColumnHeader addressColumnHeader;
    private ColumnHeader word0ColumnHeader;
    private ColumnHeader word1ColumnHeader;
    private ColumnHeader word2ColumnHeader;
    private ColumnHeader word3ColumnHeader;
    private ColumnHeader word4ColumnHeader;
    private ColumnHeader word5ColumnHeader;
    private ColumnHeader word6ColumnHeader;
    private ColumnHeader word7ColumnHeader;
    private ColumnHeader asciiColumnHeader;
    private ColumnHeader lineColumnHeader;
    private ColumnHeader hexAddressColumnHeader;
    private ColumnHeader wordColumnHeader;
    private OpenFileDialog OpenHexFileDialog;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.label1 = new System.Windows.Forms.Label();
      this.PortNameComboBox = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.BaudRateComboBox = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.DataBitsComboBox = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.ParityComboBox = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.StopBitsComboBox = new System.Windows.Forms.ComboBox();
      this.OpenPortButton = new System.Windows.Forms.Button();
      this.ConnectButton = new System.Windows.Forms.Button();
      this.label6 = new System.Windows.Forms.Label();
      this.DeviceComboBox = new System.Windows.Forms.ComboBox();
      this.ImportHexButton = new System.Windows.Forms.Button();
      this.ViewProgMemButton = new System.Windows.Forms.Button();
      this.ViewEEPROMButton = new System.Windows.Forms.Button();
      this.ReadMemButton = new System.Windows.Forms.Button();
      this.ReadEEPROMButton = new System.Windows.Forms.Button();
      this.WriteProgButton = new System.Windows.Forms.Button();
      this.WriteEEPROMButton = new System.Windows.Forms.Button();
      this.RunButton = new System.Windows.Forms.Button();
      this.TimeOutCalculatorButton = new System.Windows.Forms.Button();
      this.ProgressBar = new System.Windows.Forms.ProgressBar();
      this.MemListView = new System.Windows.Forms.ListView();
      this.HexListView = new System.Windows.Forms.ListView();
      this.LogRichTextBox = new System.Windows.Forms.RichTextBox();
      this.addressColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word0ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word1ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word2ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word3ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word4ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word5ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word6ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.word7ColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.asciiColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.lineColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.hexAddressColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.wordColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.OpenHexFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // PortNameComboBox
      // 
      resources.ApplyResources(this.PortNameComboBox, "PortNameComboBox");
      this.PortNameComboBox.Name = "PortNameComboBox";
      this.PortNameComboBox.DropDown += new System.EventHandler(this.PortNameComboBox_DropDown);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // BaudRateComboBox
      // 
      resources.ApplyResources(this.BaudRateComboBox, "BaudRateComboBox");
      this.BaudRateComboBox.Name = "BaudRateComboBox";
      this.BaudRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.BaudRateComboBox.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // DataBitsComboBox
      // 
      resources.ApplyResources(this.DataBitsComboBox, "DataBitsComboBox");
      this.DataBitsComboBox.Name = "DataBitsComboBox";
      this.DataBitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.DataBitsComboBox.Items.AddRange(new object[] {
            "8",
            "7"});
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // ParityComboBox
      // 
      resources.ApplyResources(this.ParityComboBox, "ParityComboBox");
      this.ParityComboBox.Name = "ParityComboBox";
      this.ParityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // StopBitsComboBox
      // 
      resources.ApplyResources(this.StopBitsComboBox, "StopBitsComboBox");
      this.StopBitsComboBox.Name = "StopBitsComboBox";
      this.StopBitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      // 
      // OpenPortButton
      // 
      resources.ApplyResources(this.OpenPortButton, "OpenPortButton");
      this.OpenPortButton.Name = "OpenPortButton";
      this.OpenPortButton.UseVisualStyleBackColor = true;
      this.OpenPortButton.Click += new System.EventHandler(this.OpenPortButton_Click);
      // 
      // ConnectButton
      // 
      resources.ApplyResources(this.ConnectButton, "ConnectButton");
      this.ConnectButton.Name = "ConnectButton";
      this.ConnectButton.UseVisualStyleBackColor = true;
      this.ConnectButton.Click += new System.EventHandler(this.ConnectButton_Click);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // DeviceComboBox
      // 
      resources.ApplyResources(this.DeviceComboBox, "DeviceComboBox");
      this.DeviceComboBox.Name = "DeviceComboBox";
      this.DeviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.DeviceComboBox.SelectedIndexChanged += new System.EventHandler(this.DeviceComboBox_SelectedIndexChanged);
      // 
      // ImportHexButton
      // 
      resources.ApplyResources(this.ImportHexButton, "ImportHexButton");
      this.ImportHexButton.Name = "ImportHexButton";
      this.ImportHexButton.UseVisualStyleBackColor = true;
      this.ImportHexButton.Click += new System.EventHandler(this.ImportHexButton_Click);
      // 
      // ViewProgMemButton
      // 
      resources.ApplyResources(this.ViewProgMemButton, "ViewProgMemButton");
      this.ViewProgMemButton.Name = "ViewProgMemButton";
      this.ViewProgMemButton.UseVisualStyleBackColor = true;
      this.ViewProgMemButton.Click += new System.EventHandler(this.ViewProgMemButton_Click);
      // 
      // ViewEEPROMButton
      // 
      resources.ApplyResources(this.ViewEEPROMButton, "ViewEEPROMButton");
      this.ViewEEPROMButton.Name = "ViewEEPROMButton";
      this.ViewEEPROMButton.UseVisualStyleBackColor = true;
      this.ViewEEPROMButton.Click += new System.EventHandler(this.ViewEEPROMButton_Click);
      // 
      // ReadMemButton
      // 
      resources.ApplyResources(this.ReadMemButton, "ReadMemButton");
      this.ReadMemButton.Name = "ReadMemButton";
      this.ReadMemButton.UseVisualStyleBackColor = true;
      this.ReadMemButton.Click += new System.EventHandler(this.ReadMemButton_Click);
      // 
      // ReadEEPROMButton
      // 
      resources.ApplyResources(this.ReadEEPROMButton, "ReadEEPROMButton");
      this.ReadEEPROMButton.Name = "ReadEEPROMButton";
      this.ReadEEPROMButton.UseVisualStyleBackColor = true;
      this.ReadEEPROMButton.Click += new System.EventHandler(this.ReadEEPROMButton_Click);
      // 
      // WriteProgButton
      // 
      resources.ApplyResources(this.WriteProgButton, "WriteProgButton");
      this.WriteProgButton.Name = "WriteProgButton";
      this.WriteProgButton.UseVisualStyleBackColor = true;
      this.WriteProgButton.Click += new System.EventHandler(this.WriteProgButton_Click);
      // 
      // WriteEEPROMButton
      // 
      resources.ApplyResources(this.WriteEEPROMButton, "WriteEEPROMButton");
      this.WriteEEPROMButton.Name = "WriteEEPROMButton";
      this.WriteEEPROMButton.UseVisualStyleBackColor = true;
      this.WriteEEPROMButton.Click += new System.EventHandler(this.WriteEEPROMButton_Click);
      // 
      // RunButton
      // 
      resources.ApplyResources(this.RunButton, "RunButton");
      this.RunButton.Name = "RunButton";
      this.RunButton.UseVisualStyleBackColor = true;
      this.RunButton.Click += new System.EventHandler(this.RunButton_Click);
      // 
      // TimeOutCalculatorButton
      // 
      resources.ApplyResources(this.TimeOutCalculatorButton, "TimeOutCalculatorButton");
      this.TimeOutCalculatorButton.Name = "TimeOutCalculatorButton";
      this.TimeOutCalculatorButton.UseVisualStyleBackColor = true;
      this.TimeOutCalculatorButton.Click += new System.EventHandler(this.TimeOutCalculatorButton_Click);
      // 
      // ProgressBar
      // 
      resources.ApplyResources(this.ProgressBar, "ProgressBar");
      this.ProgressBar.Name = "ProgressBar";
      // 
      // MemListView
      // 
      resources.ApplyResources(this.MemListView, "MemListView");
      this.MemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.addressColumnHeader,
            this.word0ColumnHeader,
            this.word1ColumnHeader,
            this.word2ColumnHeader,
            this.word3ColumnHeader,
            this.word4ColumnHeader,
            this.word5ColumnHeader,
            this.word6ColumnHeader,
            this.word7ColumnHeader,
            this.asciiColumnHeader});
      this.MemListView.FullRowSelect = true;
      this.MemListView.UseCompatibleStateImageBehavior = false;
      this.MemListView.View = System.Windows.Forms.View.Details;
      this.MemListView.Name = "MemListView";
      // 
      // HexListView
      // 
      resources.ApplyResources(this.HexListView, "HexListView");
      this.HexListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lineColumnHeader,
            this.hexAddressColumnHeader,
            this.wordColumnHeader});
      this.HexListView.FullRowSelect = true;
      this.HexListView.UseCompatibleStateImageBehavior = false;
      this.HexListView.View = System.Windows.Forms.View.Details;
      this.HexListView.Name = "HexListView";
      // 
      // LogRichTextBox
      // 
      resources.ApplyResources(this.LogRichTextBox, "LogRichTextBox");
      this.LogRichTextBox.Name = "LogRichTextBox";
      this.LogRichTextBox.ReadOnly = true;
      // 
      // addressColumnHeader
      // 
      resources.ApplyResources(this.addressColumnHeader, "addressColumnHeader");
      // 
      // word0ColumnHeader
      // 
      resources.ApplyResources(this.word0ColumnHeader, "word0ColumnHeader");
      // 
      // word1ColumnHeader
      // 
      resources.ApplyResources(this.word1ColumnHeader, "word1ColumnHeader");
      // 
      // word2ColumnHeader
      // 
      resources.ApplyResources(this.word2ColumnHeader, "word2ColumnHeader");
      // 
      // word3ColumnHeader
      // 
      resources.ApplyResources(this.word3ColumnHeader, "word3ColumnHeader");
      // 
      // word4ColumnHeader
      // 
      resources.ApplyResources(this.word4ColumnHeader, "word4ColumnHeader");
      // 
      // word5ColumnHeader
      // 
      resources.ApplyResources(this.word5ColumnHeader, "word5ColumnHeader");
      // 
      // word6ColumnHeader
      // 
      resources.ApplyResources(this.word6ColumnHeader, "word6ColumnHeader");
      // 
      // word7ColumnHeader
      // 
      resources.ApplyResources(this.word7ColumnHeader, "word7ColumnHeader");
      // 
      // asciiColumnHeader
      // 
      resources.ApplyResources(this.asciiColumnHeader, "asciiColumnHeader");
      // 
      // lineColumnHeader
      // 
      resources.ApplyResources(this.lineColumnHeader, "lineColumnHeader");
      // 
      // hexAddressColumnHeader
      // 
      resources.ApplyResources(this.hexAddressColumnHeader, "hexAddressColumnHeader");
      // 
      // wordColumnHeader
      // 
      resources.ApplyResources(this.wordColumnHeader, "wordColumnHeader");
      // 
      // OpenHexFileDialog
      // 
      resources.ApplyResources(this.OpenHexFileDialog, "OpenHexFileDialog");
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.PortNameComboBox);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.BaudRateComboBox);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.DataBitsComboBox);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.ParityComboBox);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.StopBitsComboBox);
      this.Controls.Add(this.OpenPortButton);
      this.Controls.Add(this.ConnectButton);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.DeviceComboBox);
      this.Controls.Add(this.ImportHexButton);
      this.Controls.Add(this.ViewProgMemButton);
      this.Controls.Add(this.ViewEEPROMButton);
      this.Controls.Add(this.ReadMemButton);
      this.Controls.Add(this.ReadEEPROMButton);
      this.Controls.Add(this.WriteProgButton);
      this.Controls.Add(this.WriteEEPROMButton);
      this.Controls.Add(this.RunButton);
      this.Controls.Add(this.TimeOutCalculatorButton);
      this.Controls.Add(this.ProgressBar);
      this.Controls.Add(this.MemListView);
      this.Controls.Add(this.HexListView);
      this.Controls.Add(this.LogRichTextBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "MainForm";
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.ResumeLayout(false);

    }
  }
}
