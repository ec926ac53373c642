/*
 * Lets the user pick which titled columns of a grid stay shown. Load fills the checked list from
 * oGrd and records each item's column index in ColIndex. OK uses that map to turn ticks back into
 * column visibility, then writes the layout file through Xt_BaseBillFun.SaveGridVisible, which
 * keeps the stored widths. oGrd and KeyItem must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DBUtility;
using Pub_Class;
namespace Kanban
{
	/// <summary>
	/// 隐藏列设置: lists the columns of oGrd that have a header text, ticked when visible. OK
	/// shows or hides them on oGrd and stores that visibility under KeyItem (the layout file that
	/// ClsPub.HideGridView reads); Cancel changes nothing.
	/// </summary>
	public class Gy_GridView_Hide : Form
	{
		#region ----变量----
		/// <summary>Key the visibility is stored under (the calling window's name).</summary>
		public string KeyItem = "";
		/// <summary>The grid whose columns are shown or hidden.</summary>
		public DataGridView oGrd;
		public CheckedListBox lstCols;
		public Button cmdOK;
		public Button cmdCancel;
		private Label label1;
		/// <summary>Column index of oGrd for each item of lstCols.</summary>
		private List<int> ColIndex = new List<int>();
		private IContainer components = null;
		#endregion

		public Gy_GridView_Hide()
		{
			this.InitializeComponent();
		}

		#region ----装载----
		private void Gy_GridView_Hide_Load(object sender, EventArgs e)
		{
			lstCols.Items.Clear();
			ColIndex.Clear();
			if (oGrd == null) return;
			foreach (DataGridViewColumn c in oGrd.Columns)
			{
				// Untitled columns are left out, so list positions and column indexes drift apart.
				// For example, headers "", "A", "B" give items 0 and 1, mapped to columns 1 and 2.
				if (ClsPub.isStrNull(c.HeaderText).Trim() == "") continue;
				lstCols.Items.Add(c.HeaderText, c.Visible);
				ColIndex.Add(c.Index);
			}
		}
		#endregion

		#region ----确定/取消----
		private void cmdOK_Click(object sender, EventArgs e)
		{
			if (oGrd != null)
			{
				for (int i = 0; i < ColIndex.Count && i < lstCols.Items.Count; i++)
				{
					// Indexes past the current column count are skipped, in case the grid lost
					// columns after Load.
					if (ColIndex[i] >= oGrd.ColumnCount) continue;
					bool bShow = lstCols.GetItemChecked(i);
					DataGridViewColumn c = oGrd.Columns[ColIndex[i]];
					if (c.Visible != bShow) c.Visible = bShow;
				}
				// Saving after the loop stores the new visibility, and untitled columns are
				// written with their current state.
				Xt_BaseBillFun.SaveGridVisible(oGrd, KeyItem, ClsPub.AppPath);
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.label1 = new Label();
			this.lstCols = new CheckedListBox();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.SuspendLayout();
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(149, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "勾选要显示的列：";
			// lstCols
			this.lstCols.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lstCols.CheckOnClick = true;
			this.lstCols.FormattingEnabled = true;
			this.lstCols.Location = new Point(12, 28);
			this.lstCols.Name = "lstCols";
			this.lstCols.Size = new Size(250, 276);
			this.lstCols.TabIndex = 1;
			// cmdOK
			this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdOK.Location = new Point(106, 314);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new Size(75, 25);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "确定";
			this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
			// cmdCancel
			this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdCancel.Location = new Point(187, 314);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new Size(75, 25);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "取消";
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			// Gy_GridView_Hide
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(274, 351);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lstCols);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Gy_GridView_Hide";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "隐藏列设置";
			this.Load += new EventHandler(this.Gy_GridView_Hide_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
