/*
 * Drives frmPluginBrowser through controls looked up by name at any depth. One test checks which
 * panels become enabled as the source format and location type are picked. The other fills the
 * form from its Shown handler, clicks OK, and reads the choices back from the form's properties.
 */
using System.IO;
using System.Windows.Forms;
using AlbeNo.Core.Dynamics.Plugging;
using AlbeNo.Core.GUI;
using Xunit;

// mono's Windows Forms keeps static state that is not thread-safe (building two file dialogs at once
// can throw), so test classes that build forms must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.AlbeNoCore
{
	public class PluginBrowserTests
	{
		[Fact]
		public void PanelsOpenFormatFirstThenLocationTypeThenFile()
		{
			using (frmPluginBrowser vForm = new frmPluginBrowser())
			{
				vForm.Show();
				// Controls.Find with true also searches nested panels; the [0] index throws if no
				// control has that name.
				Control Find(string vName) => vForm.Controls.Find(vName, true)[0];
				Assert.Equal(new[] { true, false, false }, new[] { Find("pnlSourceFormat").Enabled, Find("pnlLocType").Enabled, Find("pnlLocFile").Enabled });
				((RadioButton)Find("optSourceFormat_Assembly")).Checked = true;
				Assert.False(Find("optLocType_Inline").Enabled);
				Assert.True(Find("pnlLocType").Enabled && Find("pnlLocFile").Enabled);
				((RadioButton)Find("optSourceFormat_Script")).Checked = true;
				((RadioButton)Find("optLocType_Inline")).Checked = true;
				// With the script format chosen, an inline location leaves the file panel
				// disabled.
				Assert.False(Find("pnlLocFile").Enabled);
			}
		}

		[Fact]
		public void OkHandsOnTheChosenFile()
		{
			string vFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cs");
			// The file is created on disk so that the path typed into txtLocFile names a real
			// file.
			File.WriteAllText(vFile, "");
			using (frmPluginBrowser vForm = new frmPluginBrowser())
			{
				Control Find(string vName) => vForm.Controls.Find(vName, true)[0];
				// ShowDialog blocks until the form closes, so the choices and the OK click are
				// made in the Shown handler, which runs inside the modal loop.
				vForm.Shown += (s, a) =>
				{
					((RadioButton)Find("optSourceFormat_Script")).Checked = true;
					((RadioButton)Find("optLocType_File")).Checked = true;
					Find("txtLocFile").Text = vFile;
					((Button)Find("btnOK")).PerformClick();
				};
				Assert.Equal(DialogResult.OK, vForm.ShowDialog());
				Assert.Equal(new object[] { PluginSourceFormat.Script, PluginSourceLocationType.File, vFile }, new object[] { vForm.PluginSourceFormat, vForm.PluginSourceLocationType, vForm.SourceFileLocation });
			}
			File.Delete(vFile);
		}
	}
}
