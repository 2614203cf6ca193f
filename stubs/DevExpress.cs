// Stand-in for the DevExpress editors and tab controls, which no registry here serves: only the
// members that the forms call, built on the Windows Forms controls.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>
	/// Settings of a TextEdit or MemoEdit, passed on to its text box.
	/// </summary>
	public class RepositoryItemTextEdit : ISupportInitialize
	{
		private TextBox m_owner;

		public RepositoryItemTextEdit(TextBox owner)
		{
			m_owner = owner;
		}

		public int MaxLength
		{
			get { return m_owner.MaxLength; }
			set { m_owner.MaxLength = value; }
		}

		public char PasswordChar
		{
			get { return m_owner.PasswordChar; }
			set { m_owner.PasswordChar = value; }
		}

		public void BeginInit() {}
		public void EndInit() {}
	}

	/// <summary>
	/// Settings of a CheckEdit: its caption is the check box's text.
	/// </summary>
	public class RepositoryItemCheckEdit : ISupportInitialize
	{
		private CheckBox m_owner;

		public RepositoryItemCheckEdit(CheckBox owner)
		{
			m_owner = owner;
		}

		public string Caption
		{
			get { return m_owner.Text; }
			set { m_owner.Text = value; }
		}

		public void BeginInit() {}
		public void EndInit() {}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

	public class ItemCheckEventArgs : EventArgs
	{
		private int m_index;
		private CheckState m_state;

		public ItemCheckEventArgs(int index, CheckState state)
		{
			m_index = index;
			m_state = state;
		}

		public int Index { get { return m_index; } }
		public CheckState State { get { return m_state; } }
	}
}

namespace DevExpress.XtraEditors
{
	public class SimpleButton : Button
	{
	}

	public class TextEdit : TextBox
	{
		private Repository.RepositoryItemTextEdit m_properties;

		public event EventHandler EditValueChanged;

		public TextEdit()
		{
			m_properties = new Repository.RepositoryItemTextEdit(this);
		}

		public Repository.RepositoryItemTextEdit Properties
		{
			get { return m_properties; }
		}

		public object EditValue
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (EditValueChanged != null)
			{
				EditValueChanged(this, e);
			}
		}
	}

	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			Multiline = true;
		}
	}

	public class CheckEdit : CheckBox
	{
		private Repository.RepositoryItemCheckEdit m_properties;

		public CheckEdit()
		{
			m_properties = new Repository.RepositoryItemCheckEdit(this);
		}

		public Repository.RepositoryItemCheckEdit Properties
		{
			get { return m_properties; }
		}
	}

	public class GroupControl : GroupBox, ISupportInitialize
	{
		public void BeginInit() {}
		public void EndInit() {}
	}

	public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
	{
		private bool m_raisingItemCheck = false;

		/// <summary>
		/// Raised once the item's new state is set, unlike the Windows Forms event, which comes
		/// before; the item is then the selected one. A change made by a handler raises nothing.
		/// </summary>
		public new event Controls.ItemCheckEventHandler ItemCheck;

		public CheckedListBoxControl()
		{
			CheckOnClick = true;
		}

		public object GetItemValue(int index)
		{
			return Items[index];
		}

		protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
		{
			base.OnItemCheck(ice);
			if (m_raisingItemCheck)
			{
				return;
			}
			m_raisingItemCheck = true;
			try
			{
				SetItemCheckState(ice.Index, ice.NewValue);
				SelectedIndex = ice.Index;
				if (ItemCheck != null)
				{
					ItemCheck(this, new Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
				}
				// The caller sets this state once we return: keep what the handler left.
				ice.NewValue = GetItemCheckState(ice.Index);
			}
			finally
			{
				m_raisingItemCheck = false;
			}
		}

		public void BeginInit() {}
		public void EndInit() {}
	}
}

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
	}

	public class XtraTabControl : TabControl, ISupportInitialize
	{
		public XtraTabPage SelectedTabPage
		{
			get { return (XtraTabPage) SelectedTab; }
			set { SelectedTab = value; }
		}

		public void BeginInit() {}
		public void EndInit() {}
	}
}
