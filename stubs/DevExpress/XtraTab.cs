// Stand-in for DevExpress.XtraTab (tab control and tab page), built on the WinForms TabControl and TabPage:
// only the members SettingsForm uses.
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Utils;

namespace DevExpress.XtraTab
{
	public class XtraTabControl : TabControl, ISupportInitialize
	{
		private DefaultBoolean _multiLine;

		public DefaultBoolean MultiLine
		{
			get => _multiLine;
			set { _multiLine = value; Multiline = value == DefaultBoolean.True; }
		}

		public XtraTabPage SelectedTabPage
		{
			get => SelectedTab as XtraTabPage;
			set => SelectedTab = value;
		}

		/// <summary>The control's padding (a TabControl's own Padding is the tab captions' spacing).</summary>
		public new Padding Padding
		{
			get => ((Control)this).Padding;
			set => ((Control)this).Padding = value;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class XtraTabPage : TabPage { }
}
