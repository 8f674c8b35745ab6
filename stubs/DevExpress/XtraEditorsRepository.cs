// Stand-in for DevExpress.XtraEditors.Repository and .Controls (the editors' settings and buttons), for the
// WinForms-based editors of this stand-in: only the members SettingsForm uses.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor; the editor applies them when EndInit is called.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();

		internal event EventHandler Initialized;

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { Initialized?.Invoke(this, EventArgs.Empty); }
	}

	public class RepositoryItemTextEdit : RepositoryItem { }

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		public bool AutoWidth { get; set; }
		public string Caption { get; set; }
		public CheckBoxOptions CheckBoxOptions { get; } = new CheckBoxOptions();
		public int RadioGroupIndex { get; set; }
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Ellipsis, Glyph }

	public enum CheckBoxStyle { Default, Radio }

	public class CheckBoxOptions
	{
		public CheckBoxStyle Style { get; set; }
	}

	public class EditorButtonImageOptions { }

	/// <summary>A button of a ButtonEdit; the plain one (Ellipsis) shows "...".</summary>
	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Ellipsis, "...", -1, true, true, false, null, null, null, null, null, null, "", null, null, ToolTipAnchor.Default) { }

		/// <summary>
		/// The image options, shortcut, four appearances, tool tip, tag and fifteenth argument are
		/// taken and dropped, and only kind, caption, width, enabled, visible and side are kept.
		/// DevExpress's EditorButton keeps these as properties, so the stub cannot read them back.
		/// </summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
			SerializableAppearanceObject appearance1, SerializableAppearanceObject appearance2, SerializableAppearanceObject appearance3, SerializableAppearanceObject appearance4,
			string toolTip, object tag, object arg15, ToolTipAnchor toolTipAnchor)
		{
			Kind = kind;
			Caption = caption;
			Width = width;
			Enabled = enabled;
			Visible = visible;
			IsLeft = isLeft;
		}

		public ButtonPredefines Kind { get; }
		internal string Caption { get; }
		internal int Width { get; }
		internal bool Enabled { get; }
		internal bool Visible { get; }
		internal bool IsLeft { get; }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (EditorButton button in buttons)
			{
				Add(button);
			}
		}
	}

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }

		public EditorButton Button { get; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
