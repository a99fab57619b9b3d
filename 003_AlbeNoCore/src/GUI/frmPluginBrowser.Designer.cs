using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using AlbeNo.Core.Dynamics.Plugging;



namespace AlbeNo.Core.GUI
{
  /// <summary>
  /// Summary description for frmPluginBrowser.
  /// </summary>
  public class frmPluginBrowser : System.Windows.Forms.Form
  {
    private AlbeNo.Core.Dynamics.Plugging.PluginSourceFormat pvPluginSourceFormat;
    private AlbeNo.Core.Dynamics.Plugging.PluginSourceLocationType pvPluginSourceLocationType;
    private System.String pvSourceFileLocation;
    private System.Windows.Forms.Panel pnlSourceFormat;
    private System.Windows.Forms.Label lblFormat_Pnl_Title;
    private System.Windows.Forms.RadioButton optSourceFormat_Script;
    private System.Windows.Forms.RadioButton optSourceFormat_Assembly;
    private System.Windows.Forms.RadioButton optLocType_File;
    private System.Windows.Forms.RadioButton optLocType_Inline;
    private System.Windows.Forms.Panel pnlLocType;
    private System.Windows.Forms.Label lblLocType_Pnl_Title;
    private System.Windows.Forms.TextBox txtLocFile;
    private System.Windows.Forms.Button btnLocFile_Browse;
    private System.Windows.Forms.Panel pnlLocFile;
    private System.Windows.Forms.Label lblLocFile_Pnl_Title;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.Button btnOK;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public frmPluginBrowser()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.pnlSourceFormat = new System.Windows.Forms.Panel();
            this.optSourceFormat_Script = new System.Windows.Forms.RadioButton();
            this.optSourceFormat_Assembly = new System.Windows.Forms.RadioButton();
            this.lblFormat_Pnl_Title = new System.Windows.Forms.Label();
            this.pnlLocType = new System.Windows.Forms.Panel();
            this.optLocType_File = new System.Windows.Forms.RadioButton();
            this.optLocType_Inline = new System.Windows.Forms.RadioButton();
            this.lblLocType_Pnl_Title = new System.Windows.Forms.Label();
            this.pnlLocFile = new System.Windows.Forms.Panel();
            this.lblLocFile_Pnl_Title = new System.Windows.Forms.Label();
            this.txtLocFile = new System.Windows.Forms.TextBox();
            this.btnLocFile_Browse = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlSourceFormat.SuspendLayout();
            this.pnlLocType.SuspendLayout();
            this.pnlLocFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSourceFormat
            // 
            this.pnlSourceFormat.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlSourceFormat.Controls.Add(this.optSourceFormat_Script);
            this.pnlSourceFormat.Controls.Add(this.optSourceFormat_Assembly);
            this.pnlSourceFormat.Controls.Add(this.lblFormat_Pnl_Title);
            this.pnlSourceFormat.Location = new System.Drawing.Point(156, 8);
            this.pnlSourceFormat.Name = "pnlSourceFormat";
            this.pnlSourceFormat.Size = new System.Drawing.Size(296, 56);
            this.pnlSourceFormat.TabIndex = 0;
            // 
            // optSourceFormat_Script
            // 
            this.optSourceFormat_Script.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSourceFormat_Script.Location = new System.Drawing.Point(192, 24);
            this.optSourceFormat_Script.Name = "optSourceFormat_Script";
            this.optSourceFormat_Script.Size = new System.Drawing.Size(72, 16);
            this.optSourceFormat_Script.TabIndex = 2;
            this.optSourceFormat_Script.Text = "Script";
            this.optSourceFormat_Script.CheckedChanged += new System.EventHandler(this.optSourceFormat_CheckedChanged);
            // 
            // optSourceFormat_Assembly
            // 
            this.optSourceFormat_Assembly.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optSourceFormat_Assembly.Location = new System.Drawing.Point(16, 20);
            this.optSourceFormat_Assembly.Name = "optSourceFormat_Assembly";
            this.optSourceFormat_Assembly.Size = new System.Drawing.Size(88, 24);
            this.optSourceFormat_Assembly.TabIndex = 1;
            this.optSourceFormat_Assembly.Text = "Assembly";
            this.optSourceFormat_Assembly.CheckedChanged += new System.EventHandler(this.optSourceFormat_CheckedChanged);
            // 
            // lblFormat_Pnl_Title
            // 
            this.lblFormat_Pnl_Title.AutoSize = true;
            this.lblFormat_Pnl_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormat_Pnl_Title.Location = new System.Drawing.Point(0, 0);
            this.lblFormat_Pnl_Title.Name = "lblFormat_Pnl_Title";
            this.lblFormat_Pnl_Title.Size = new System.Drawing.Size(139, 18);
            this.lblFormat_Pnl_Title.TabIndex = 0;
            this.lblFormat_Pnl_Title.Text = "Plugin Source Format";
            // 
            // pnlLocType
            // 
            this.pnlLocType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlLocType.Controls.Add(this.optLocType_File);
            this.pnlLocType.Controls.Add(this.optLocType_Inline);
            this.pnlLocType.Controls.Add(this.lblLocType_Pnl_Title);
            this.pnlLocType.Enabled = false;
            this.pnlLocType.Location = new System.Drawing.Point(156, 70);
            this.pnlLocType.Name = "pnlLocType";
            this.pnlLocType.Size = new System.Drawing.Size(296, 56);
            this.pnlLocType.TabIndex = 1;
            // 
            // optLocType_File
            // 
            this.optLocType_File.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optLocType_File.Location = new System.Drawing.Point(192, 28);
            this.optLocType_File.Name = "optLocType_File";
            this.optLocType_File.Size = new System.Drawing.Size(72, 16);
            this.optLocType_File.TabIndex = 5;
            this.optLocType_File.Text = "File";
            this.optLocType_File.CheckedChanged += new System.EventHandler(this.optLocType_CheckedChanged);
            // 
            // optLocType_Inline
            // 
            this.optLocType_Inline.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optLocType_Inline.Location = new System.Drawing.Point(16, 24);
            this.optLocType_Inline.Name = "optLocType_Inline";
            this.optLocType_Inline.Size = new System.Drawing.Size(88, 24);
            this.optLocType_Inline.TabIndex = 4;
            this.optLocType_Inline.Text = "Inline";
            this.optLocType_Inline.CheckedChanged += new System.EventHandler(this.optLocType_CheckedChanged);
            // 
            // lblLocType_Pnl_Title
            // 
            this.lblLocType_Pnl_Title.AutoSize = true;
            this.lblLocType_Pnl_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLocType_Pnl_Title.Location = new System.Drawing.Point(0, 3);
            this.lblLocType_Pnl_Title.Name = "lblLocType_Pnl_Title";
            this.lblLocType_Pnl_Title.Size = new System.Drawing.Size(183, 18);
            this.lblLocType_Pnl_Title.TabIndex = 3;
            this.lblLocType_Pnl_Title.Text = "Plugin Source Location Type";
            // 
            // pnlLocFile
            // 
            this.pnlLocFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlLocFile.Controls.Add(this.btnLocFile_Browse);
            this.pnlLocFile.Controls.Add(this.txtLocFile);
            this.pnlLocFile.Controls.Add(this.lblLocFile_Pnl_Title);
            this.pnlLocFile.Enabled = false;
            this.pnlLocFile.Location = new System.Drawing.Point(80, 136);
            this.pnlLocFile.Name = "pnlLocFile";
            this.pnlLocFile.Size = new System.Drawing.Size(448, 56);
            this.pnlLocFile.TabIndex = 2;
            // 
            // lblLocFile_Pnl_Title
            // 
            this.lblLocFile_Pnl_Title.AutoSize = true;
            this.lblLocFile_Pnl_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLocFile_Pnl_Title.Location = new System.Drawing.Point(0, 3);
            this.lblLocFile_Pnl_Title.Name = "lblLocFile_Pnl_Title";
            this.lblLocFile_Pnl_Title.Size = new System.Drawing.Size(148, 18);
            this.lblLocFile_Pnl_Title.TabIndex = 3;
            this.lblLocFile_Pnl_Title.Text = "Plugin Source Location";
            // 
            // txtLocFile
            // 
            this.txtLocFile.Location = new System.Drawing.Point(16, 24);
            this.txtLocFile.Name = "txtLocFile";
            this.txtLocFile.Size = new System.Drawing.Size(328, 20);
            this.txtLocFile.TabIndex = 4;
            this.txtLocFile.Text = "";
            this.txtLocFile.TextChanged += new System.EventHandler(this.txtLocFile_TextChanged);
            // 
            // btnLocFile_Browse
            // 
            this.btnLocFile_Browse.Location = new System.Drawing.Point(352, 24);
            this.btnLocFile_Browse.Name = "btnLocFile_Browse";
            this.btnLocFile_Browse.Size = new System.Drawing.Size(88, 24);
            this.btnLocFile_Browse.TabIndex = 5;
            this.btnLocFile_Browse.Text = "Browse...";
            this.btnLocFile_Browse.Click += new System.EventHandler(this.btnLocFile_Browse_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.AddExtension = false;
            this.openFileDialog.RestoreDirectory = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(440, 204);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            // 
            // frmPluginBrowser
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(608, 374);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pnlLocFile);
            this.Controls.Add(this.pnlLocType);
            this.Controls.Add(this.pnlSourceFormat);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPluginBrowser";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AlbeNo Plugin Browser";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmPluginBrowser_Load);
            this.pnlSourceFormat.ResumeLayout(false);
            this.pnlLocType.ResumeLayout(false);
            this.pnlLocFile.ResumeLayout(false);
            this.ResumeLayout(false);
    }
		#endregion

    private void frmPluginBrowser_Load(object sender, System.EventArgs e)
    {
      pnlLocType.Enabled = false;
      pnlLocFile.Enabled = false;
      pnlSourceFormat.Enabled = true;
    }

    private void optSourceFormat_CheckedChanged(object sender, System.EventArgs e)
    {
      pnlLocType.Enabled = true;

      if (optSourceFormat_Assembly.Checked == true)
      {
        pvPluginSourceFormat = PluginSourceFormat.Assembly;
        optLocType_Inline.Enabled = false;
        optLocType_Inline.Checked = false;
        optLocType_File.Enabled = true;
        optLocType_File.Checked = true;
      }
      else if (optSourceFormat_Script.Checked == true)
      {
        pvPluginSourceFormat = PluginSourceFormat.Script;
        optLocType_Inline.Enabled = true;
        optLocType_File.Enabled = true;
      }
    }

    private void optLocType_CheckedChanged(object sender, System.EventArgs e)
    {
      if (optLocType_Inline.Checked == true)
      {
        pvPluginSourceLocationType = PluginSourceLocationType.Inline;
        pnlLocFile.Enabled = false;
      }
      else if (optLocType_File.Checked == true)
      {
        pvPluginSourceLocationType = PluginSourceLocationType.File;
        pnlLocFile.Enabled = true;
      }
    }

    private bool IsValidFileExt(String vPotentialSourceFile)
    {
      FileInfo ObjFI = new FileInfo(vPotentialSourceFile);

      if (pvPluginSourceFormat == PluginSourceFormat.Script)
      {
        if ((ObjFI.Extension.ToLower() == ".cs") || (ObjFI.Extension.ToLower() == ".vb") || (ObjFI.Extension.ToLower() == ".txt"))
        {
          return true;
        }
      }
      if (pvPluginSourceFormat == PluginSourceFormat.Assembly)
      {
        if ((ObjFI.Extension.ToLower() == ".dll") || (ObjFI.Extension.ToLower() == ".exe"))
        {
          return true;
        }
      }

      return false;
    }

    private void txtLocFile_TextChanged(object sender, System.EventArgs e)
    {
      if (File.Exists(txtLocFile.Text) == true)
      {
        if (this.IsValidFileExt(txtLocFile.Text) == true)
        {
          pvSourceFileLocation = txtLocFile.Text;
        }
      }
    }

    private enum PBStatus
    {
      Empty = 0,
      HasSourceLocationType = 1,
      HasSourceLocaton = 2,
      HasSourceType = 3,
    }

    private void btnLocFile_Browse_Click(object sender, System.EventArgs e)
    {
      openFileDialog.Reset();

      if (pvPluginSourceFormat == PluginSourceFormat.Script)
      {
        openFileDialog.Filter += "C# Code Files (*.cs)|*.CS|VB.NET Code Files (*.vb)|*.VB|Text Files (*.txt)|*.txt";
      }
      if (pvPluginSourceFormat == PluginSourceFormat.Assembly)
      {
        openFileDialog.Filter += "DLL Based Assemblies (*.dll)|*.DLL|EXE Based Assemblies (*.exe)|*.EXE";
      }

      if (openFileDialog.Filter == "")
      {
        openFileDialog.Filter += "All files (*.*)|*.*";
      }
      else
      {
        openFileDialog.Filter += "|All files (*.*)|*.*";
      }
      openFileDialog.Title = "AlbeNo Plugin Browser";

      openFileDialog.ReadOnlyChecked = true;
      openFileDialog.RestoreDirectory = true;
      openFileDialog.AddExtension = false;
      openFileDialog.ShowDialog(this);
      String vSourceFilePath = "";
      vSourceFilePath = openFileDialog.FileName;

      if (vSourceFilePath != "") txtLocFile.Text = vSourceFilePath;
    }

    public PluginSourceFormat PluginSourceFormat
    {
      get { return pvPluginSourceFormat; }
    }

    public PluginSourceLocationType PluginSourceLocationType
    {
      get { return pvPluginSourceLocationType; }
    }

    public String SourceFileLocation
    {
      get { return pvSourceFileLocation; }
    }

    public new System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window Owner)
    {
      return base.ShowDialog(Owner);
    }

    public new System.Windows.Forms.DialogResult ShowDialog()
    {
      return base.ShowDialog();
    }
  }
}
