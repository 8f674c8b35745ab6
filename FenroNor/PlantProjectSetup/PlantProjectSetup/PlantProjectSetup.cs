// Stand-in for the maker's separate plant project setup module, whose content is no part of this code.
using System.Drawing;
using System.Windows.Forms;

using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
	/// <summary>
	/// The plant project setup dialog of a module, with the module's icon. The module has no project
	/// setup categories yet, so the dialog shows none; OK and Cancel close it.
	/// </summary>
	public class PlantProjectSetup : Form
	{
		public PlantProjectSetup(ModuleKey moduleKey, Icon icon)
		{
			Text = PlantToolsResources.PlantProjectSetup_Text;
			Icon = icon;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(400, 150);

			var okButton = new Button { Text = PlantToolsResources.OK, DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(220, 115) };
			var cancelButton = new Button { Text = PlantToolsResources.Cancel, DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(310, 115) };
			Controls.AddRange(new Control[] { okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}
	}
}
