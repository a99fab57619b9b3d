using System;
using System.Drawing;
using System.Windows.Forms;

namespace Genesis
{
	/// <summary>
	/// A small window showing what a long task is doing and how far it got.
	/// </summary>
	public class formProgress : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label labelDescription;
		public System.Windows.Forms.ProgressBar barProgress;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelDescription = new System.Windows.Forms.Label();
			this.barProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new System.Drawing.Point(12, 9);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(0, 13);
			this.labelDescription.TabIndex = 0;
			// 
			// barProgress
			// 
			this.barProgress.Location = new System.Drawing.Point(12, 32);
			this.barProgress.Name = "barProgress";
			this.barProgress.Size = new System.Drawing.Size(268, 23);
			this.barProgress.TabIndex = 1;
			// 
			// formProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 67);
			this.ControlBox = false;
			this.Controls.Add(this.barProgress);
			this.Controls.Add(this.labelDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "formProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Genesis";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
