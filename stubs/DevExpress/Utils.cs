// Stand-in for DevExpress.Utils, .LookAndFeel and the folder behaviour of the editors, built on WinForms:
// only the members SettingsForm uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { Default, True }

	public enum ToolTipAnchor { Default }

	public class KeyShortcut
	{
		public KeyShortcut(Keys key) { Key = key; }

		public Keys Key { get; }
	}

	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseFont { get; set; }
	}

	/// <summary>Colours and font of an editor; they apply where their Use option is set.</summary>
	public class AppearanceObject
	{
		public Color BackColor { get; set; }
		public Font Font { get; set; }
		public AppearanceOptions Options { get; } = new AppearanceOptions();

		internal void ApplyTo(Control control)
		{
			if (Options.UseBackColor) control.BackColor = BackColor;
			if (Options.UseFont && Font != null) control.Font = Font;
		}
	}

	public class SerializableAppearanceObject : AppearanceObject { }
}

namespace DevExpress.Utils.CommonDialogs
{
	public enum FolderBrowserStyle { Default }
}

namespace DevExpress.Utils.Behaviors
{
	/// <summary>Something a control is given to do by a BehaviorManager.</summary>
	public abstract class Behavior
	{
		internal abstract void Attach(Control control);
	}

	public class BehaviorManager : Component, ISupportInitialize
	{
		public BehaviorManager(IContainer container) { container?.Add(this); }

		public void SetBehaviors(Control control, Behavior[] behaviors)
		{
			foreach (Behavior behavior in behaviors)
			{
				behavior.Attach(control);
			}
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}

namespace DevExpress.Utils.Behaviors.Common
{
	using DevExpress.Utils.CommonDialogs;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;

	public enum FileIconSize { Small }

	public enum CompletionMode { PopupList }

	/// <summary>
	/// Pressing the plain (ellipsis) button of the ButtonEdit it is attached to opens a folder
	/// dialog and writes the chosen folder into the edit. The other arguments of Create are kept
	/// as given and not used.
	/// </summary>
	public class OpenFolderBehavior : Behavior
	{
		public static Behavior Create(Type sourceType, bool showIcons, FileIconSize iconSize, object arg4, object arg5, CompletionMode completionMode, object arg7, FolderBrowserStyle browserStyle)
		{
			return new OpenFolderBehavior();
		}

		internal override void Attach(Control control)
		{
			if (control is ButtonEdit edit)
			{
				edit.ButtonClick += OnButtonClick;
			}
		}

		private static void OnButtonClick(object sender, ButtonPressedEventArgs e)
		{
			ButtonEdit edit = (ButtonEdit)sender;
			if (e.Button.Kind != ButtonPredefines.Ellipsis)
			{
				return;
			}
			using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = edit.Text })
			{
				if (dialog.ShowDialog(edit.FindForm()) == DialogResult.OK)
				{
					edit.Text = dialog.SelectedPath;
				}
			}
		}
	}
}

namespace DevExpress.XtraEditors.Behaviors
{
	/// <summary>Names the kind of control an OpenFolderBehavior works on (a ButtonEdit).</summary>
	public class OpenFolderBehaviorSourceForButtonEdit { }
}

namespace DevExpress.LookAndFeel
{
	public enum SkinStyle { DevExpress }

	/// <summary>Keeps the skin style a form asks for; the WinForms look stays as it is.</summary>
	public class UserLookAndFeel
	{
		public SkinStyle SkinStyle { get; private set; }

		public void SetSkinStyle(SkinStyle style) { SkinStyle = style; }
	}
}
