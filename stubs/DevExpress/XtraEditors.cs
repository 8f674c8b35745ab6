// Stand-in for DevExpress.XtraEditors (the form, editors, group, label, button and list box SettingsForm
// uses), built on the WinForms controls they stand for: only the members SettingsForm uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class FormIconOptions
	{
		private readonly Form _form;

		internal FormIconOptions(Form form) { _form = form; }

		public bool ShowIcon { get => _form.ShowIcon; set => _form.ShowIcon = value; }
	}

	public class XtraForm : Form
	{
		public XtraForm() { IconOptions = new FormIconOptions(this); }

		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public FormIconOptions IconOptions { get; }
	}

	/// <summary>
	/// An editor: a control that shows one WinForms control (the inner control) filling it, with the
	/// settings of its Properties applied when their initialization ends.
	/// </summary>
	public class BaseEdit : Control
	{
		private Control _inner;

		protected BaseEdit(RepositoryItem properties, Control inner)
		{
			PropertiesCore = properties;
			properties.Initialized += (s, e) => OnPropertiesInitialized();
			Inner = inner;
		}

		internal RepositoryItem PropertiesCore { get; }

		/// <summary>The text is the inner control's text.</summary>
		public override string Text
		{
			get => _inner?.Text ?? base.Text;
			set { base.Text = value; if (_inner != null) _inner.Text = value; }
		}

		protected Control Inner
		{
			get => _inner;
			set
			{
				if (_inner != null)
				{
					value.Text = _inner.Text;
					Controls.Remove(_inner);
					_inner.Dispose();
				}
				value.Dock = DockStyle.Fill;
				_inner = value;
				Controls.Add(value);
				value.BringToFront();
			}
		}

		/// <summary>
		/// One text line high; as wide as its text with room for a check glyph or text margin and
		/// for each button (its current size does not count, so a docked edit does not grow).
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size text = TextRenderer.MeasureText(Text ?? "", Inner.Font);
			return new Size(text.Width + 24 * Controls.Count, Math.Max(text.Height, Inner.Font.Height) + 8);
		}

		protected virtual void OnPropertiesInitialized()
		{
			PropertiesCore.Appearance.ApplyTo(Inner);
		}
	}

	public class TextEdit : BaseEdit
	{
		public TextEdit() : this(new RepositoryItemTextEdit()) { }

		protected TextEdit(RepositoryItemTextEdit properties) : base(properties, new TextBox()) { }

		public RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)PropertiesCore;
	}

	/// <summary>
	/// A text box with buttons beside it (the Properties' Buttons); pressing one raises ButtonClick
	/// with that EditorButton.
	/// </summary>
	public class ButtonEdit : TextEdit
	{
		public ButtonEdit() : base(new RepositoryItemButtonEdit()) { }

		public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)PropertiesCore;

		public event ButtonPressedEventHandler ButtonClick;

		protected override void OnPropertiesInitialized()
		{
			base.OnPropertiesInitialized();
			for (int i = Controls.Count - 1; i >= 0; i--)
			{
				Control control = Controls[i];
				if (control != Inner)
				{
					Controls.RemoveAt(i);
					control.Dispose();
				}
			}
			foreach (EditorButton editorButton in Properties.Buttons)
			{
				Button button = new Button
				{
					Text = editorButton.Caption,
					Width = editorButton.Width > 0 ? editorButton.Width : 24,
					Enabled = editorButton.Enabled,
					Visible = editorButton.Visible,
					Dock = editorButton.IsLeft ? DockStyle.Left : DockStyle.Right,
				};
				button.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(editorButton));
				Controls.Add(button);
			}
		}
	}

	/// <summary>
	/// A check box, or, when its Properties' check box style is Radio, a radio button: checking it
	/// unchecks the radio CheckEdits with the same RadioGroupIndex in the same parent (their
	/// CheckedChanged comes before its own).
	/// </summary>
	public class CheckEdit : BaseEdit
	{
		public CheckEdit() : base(new RepositoryItemCheckEdit(), new CheckBox())
		{
			((CheckBox)Inner).CheckedChanged += OnInnerCheckedChanged;
		}

		public RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)PropertiesCore;

		private bool IsRadio => Properties.CheckBoxOptions.Style == CheckBoxStyle.Radio;

		public bool Checked
		{
			get => Inner is RadioButton radio ? radio.Checked : ((CheckBox)Inner).Checked;
			set
			{
				if (Inner is RadioButton radio) radio.Checked = value;
				else ((CheckBox)Inner).Checked = value;
			}
		}

		public event EventHandler CheckedChanged;

		protected override void OnPropertiesInitialized()
		{
			if (IsRadio && Inner is CheckBox box)
			{
				RadioButton radio = new RadioButton { Checked = box.Checked };
				radio.CheckedChanged += OnInnerCheckedChanged;
				Inner = radio;
			}
			if (Properties.Caption != null) Text = Properties.Caption;
			base.OnPropertiesInitialized();
		}

		private void OnInnerCheckedChanged(object sender, EventArgs e)
		{
			if (IsRadio && Checked && Parent != null)
			{
				foreach (Control control in Parent.Controls)
				{
					if (control != this && control is CheckEdit other && other.IsRadio && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
					{
						other.Checked = false;
					}
				}
			}
			CheckedChanged?.Invoke(this, e);
		}
	}

	/// <summary>A group box; its preferred size is that of its contents (not their current size) with its caption and padding.</summary>
	public class GroupControl : GroupBox, ISupportInitialize
	{
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = Size.Empty;
			foreach (Control control in Controls)
			{
				Size preferred = control.GetPreferredSize(proposedSize) + control.Margin.Size;
				size = new Size(Math.Max(size.Width, preferred.Width), Math.Max(size.Height, preferred.Height));
			}
			return size + Size - DisplayRectangle.Size;
		}

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}

	public class LabelControl : Label { }

	public class SimpleButton : Button { }

	public class ListBoxControl : ListBox, ISupportInitialize
	{
		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
}
