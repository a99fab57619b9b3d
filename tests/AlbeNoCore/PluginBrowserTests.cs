using System.Windows.Forms;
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
				Control Find(string vName) => vForm.Controls.Find(vName, true)[0];
				Assert.Equal(new[] { true, false, false }, new[] { Find("pnlSourceFormat").Enabled, Find("pnlLocType").Enabled, Find("pnlLocFile").Enabled });
				((RadioButton)Find("optSourceFormat_Assembly")).Checked = true;
				Assert.False(Find("optLocType_Inline").Enabled);
				Assert.True(Find("pnlLocType").Enabled && Find("pnlLocFile").Enabled);
				((RadioButton)Find("optSourceFormat_Script")).Checked = true;
				((RadioButton)Find("optLocType_Inline")).Checked = true;
				Assert.False(Find("pnlLocFile").Enabled);
			}
		}
	}
}
