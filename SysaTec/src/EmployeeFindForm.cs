/*
 * Shows every employee row from the shared dataset in a single-select list and returns the picked
 * employee number to the caller. The list is rebuilt from the employee table each time the form
 * loads. The OK button and a double-click on the list share one handler. That handler stores the
 * code in strEmployeeCode and closes with DialogResult.OK, so callers should read strEmployeeCode
 * only after ShowDialog returns OK. Cancel closes through the button's designer-set DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Elrorex.Common.DB;

namespace SysaTec
{
	/// <summary>
	/// 社員検索
	/// </summary>
	/// <remarks>
	/// <para>社員マスタの一覧から社員を選ぶためのフォーム</para>
	/// </remarks>
	public class EmployeeFindForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvwEmployee;
		private System.Windows.Forms.ColumnHeader colEmployeeCode;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colNameKana;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 選択された社員番号
		/// </summary>
		public string strEmployeeCode;

		/// <summary>
		/// 共通データ
		/// </summary>
		private SysaTecData dataCommon;

		/// <summary>
		/// 社員検索画面
		/// </summary>
		public EmployeeFindForm()
		{
			InitializeComponent();
			// 共通データの参照
			dataCommon = SysaTecData.GetInstance();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.lvwEmployee = new System.Windows.Forms.ListView();
			this.colEmployeeCode = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colNameKana = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvwEmployee
			// 
			this.lvwEmployee.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colEmployeeCode,
				this.colName,
				this.colNameKana});
			this.lvwEmployee.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lvwEmployee.FullRowSelect = true;
			this.lvwEmployee.HideSelection = false;
			this.lvwEmployee.Location = new System.Drawing.Point(8, 8);
			this.lvwEmployee.MultiSelect = false;
			this.lvwEmployee.Name = "lvwEmployee";
			this.lvwEmployee.Size = new System.Drawing.Size(392, 240);
			this.lvwEmployee.TabIndex = 0;
			this.lvwEmployee.View = System.Windows.Forms.View.Details;
			this.lvwEmployee.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// colEmployeeCode
			// 
			this.colEmployeeCode.Text = "社員番号";
			this.colEmployeeCode.Width = 88;
			// 
			// colName
			// 
			this.colName.Text = "氏名";
			this.colName.Width = 140;
			// 
			// colNameKana
			// 
			this.colNameKana.Text = "フリガナ";
			this.colNameKana.Width = 140;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(244, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(324, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			// 
			// EmployeeFindForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(408, 288);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lvwEmployee);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "EmployeeFindForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "社員検索";
			this.Load += new System.EventHandler(this.EmployeeFindForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// フォームロード
		/// </summary>
		private void EmployeeFindForm_Load(object sender, System.EventArgs e)
		{
			// 社員マスタの一覧を表示する
			lvwEmployee.Items.Clear();
			// Clearing first keeps repeated loads from duplicating rows. Each row's three values
			// fill the designer columns in order, so the employee number becomes the item's own
			// text.
			foreach (DataRow dr in dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows)
			{
				DBData db = new DBData(dr);
				lvwEmployee.Items.Add(new ListViewItem(new string[] {
					db.GetString("社員番号"), db.GetString("氏名"), db.GetString("フリガナ") }));
			}
		}

		/// <summary>
		/// OKボタンクリック
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A double-click on empty space also reaches this handler, so an empty selection must
			// be rejected before indexing SelectedItems.
			if (lvwEmployee.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, "社員を選択して下さい。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// MultiSelect is false, so at most one item is selected, and its Text is the
			// employee-number column.
			strEmployeeCode = lvwEmployee.SelectedItems[0].Text;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
