/*
 * A fixed-size dialog whose tabs host the employee, group, shift, settings and password
 * maintenance controls; each control is constructed with this form as its argument. The close
 * button reads the public change flags for the employee, group, shift and settings masters and
 * asks for confirmation for each flag that is set. When the form closes, it stops FeliCa polling
 * if that is enabled and shows the calling form again.
 */
#region using マクロ

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Felica;

#endregion

namespace SysaTec
{
	/// <summary>
	/// マスタメンテ
	/// </summary>
	/// <remarks>
	/// <para>社員マスタ他のメンテナンスを行うためのフォーム</para>
	/// </remarks>
	public class MasterMaintenanceForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// 本体画面TabControl
		/// </summary>
		/// <remarks>メンテナンス用コントロールを表示するためのTabControl</remarks>
		private System.Windows.Forms.TabControl tabControl;

		/// <summary>
		/// 社員マスタ のタブページ
		/// </summary>
		/// <remarks>社員マスタ用のTabPage</remarks>
		private System.Windows.Forms.TabPage tabEmployeeMaster;

		/// <summary>
		/// グループマスタ のタブページ
		/// </summary>
		/// <remarks>グループマスタ用のTabPage</remarks>
		private System.Windows.Forms.TabPage tabGroupMaster;

		/// <summary>
		/// シフトマスタ のタブページ
		/// </summary>
		/// <remarks>シフトマスタ用のTabPage</remarks>
		private System.Windows.Forms.TabPage tabShiftMaster;

		/// <summary>
		/// 設定 のタブページ
		/// </summary>
		/// <remarks>アプリケーション定義用のTabPage</remarks>
		private System.Windows.Forms.TabPage tabApplication;

		/// <summary>
		/// Tab page holding passwordChangeCtrl, added last to the tab control.
		/// </summary>
		private System.Windows.Forms.TabPage tabPassword;

		/// <summary>
		/// 社員マスタ用コントロールフォーム
		/// </summary>
		public EmployeeMasterCtrl employeeMasterCtrl;

		/// <summary>
		/// グループマスタ用コントロールフォーム
		/// </summary>
		public GroupMasterCtrl groupMasterCtrl;

		/// <summary>
		/// シフトマスタ用コントロールフォーム
		/// </summary>
		public ShiftMasterCtrl shiftMasterCtrl;

		/// <summary>
		/// アプリケーション定義用のコントロールフォーム
		/// </summary>
		public AppMasterCtrl appMasterCtrl;

		/// <summary>
		/// Password change control, built with this form as its argument like the other maintenance
		/// controls.
		/// </summary>
		public PasswordChangeCtrl passwordChangeCtrl;

		/// <summary>
		/// Designer component container; Dispose releases it when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 終了 のボタン
		/// </summary>
		/// <remarks>画面を閉じるためのボタン。</remarks>
		private System.Windows.Forms.Button btnClose;

		/// <summary>
		/// 共通データ
		/// </summary>
		private SysaTecData dataCommon;

		/// <summary>
		/// 親フォーム
		/// </summary>
		private System.Windows.Forms.Form frmParent;

		/// <summary>
		/// 社員マスタに変更があるかどうか
		/// </summary>
		public bool EmployeeMasterChanged;

		/// <summary>
		/// グループマスタに変更があるかどうか
		/// </summary>
		public bool GroupMasterChanged;

		/// <summary>
		/// シフトマスタに変更があるかどうか
		/// </summary>
		public bool ShiftMasterChanged;

		/// <summary>
		/// アプリケーション設定に変更があるかどうか
		/// </summary>
		public bool AppMasterChanged;

		/// <summary>
		/// メンテナンス画面
		/// </summary>
		/// <param name="parentForm">呼出元フォーム</param>
		public MasterMaintenanceForm(System.Windows.Forms.Form parentForm)
		{
			// InitializeComponent runs first, so the child controls are created, each receiving
			// this form, before dataCommon and frmParent are assigned.
			InitializeComponent();
			// 共通データの参照
			dataCommon = SysaTecData.GetInstance();
			// 親フォームの参照
			frmParent = parentForm;
		}

		/// <summary>
		/// フォームで使用されているリソースを破棄します
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false</param>
		/// <remarks>このフォームにて使用しているリソースを破棄します</remarks>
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
		/// <remarks>フォームの外観に関わるコーディングをなす部分。</remarks>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabEmployeeMaster = new System.Windows.Forms.TabPage();
			this.tabGroupMaster = new System.Windows.Forms.TabPage();
			this.tabShiftMaster = new System.Windows.Forms.TabPage();
			this.tabApplication = new System.Windows.Forms.TabPage();
			this.tabPassword = new System.Windows.Forms.TabPage();
			this.employeeMasterCtrl = new SysaTec.EmployeeMasterCtrl(this);
			this.groupMasterCtrl = new SysaTec.GroupMasterCtrl(this);
			this.shiftMasterCtrl = new SysaTec.ShiftMasterCtrl(this);
			this.appMasterCtrl = new SysaTec.AppMasterCtrl(this);
			this.passwordChangeCtrl = new SysaTec.PasswordChangeCtrl(this);
			this.btnClose = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabEmployeeMaster);
			this.tabControl.Controls.Add(this.tabGroupMaster);
			this.tabControl.Controls.Add(this.tabShiftMaster);
			this.tabControl.Controls.Add(this.tabApplication);
			this.tabControl.Controls.Add(this.tabPassword);
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(408, 296);
			this.tabControl.TabIndex = 0;
			// 
			// tabEmployeeMaster
			// 
			this.tabEmployeeMaster.Controls.Add(this.employeeMasterCtrl);
			this.tabEmployeeMaster.Location = new System.Drawing.Point(4, 21);
			this.tabEmployeeMaster.Name = "tabEmployeeMaster";
			this.tabEmployeeMaster.Size = new System.Drawing.Size(400, 271);
			this.tabEmployeeMaster.TabIndex = 1;
			this.tabEmployeeMaster.Text = "社員マスタ";
			// 
			// tabGroupMaster
			// 
			this.tabGroupMaster.Controls.Add(this.groupMasterCtrl);
			this.tabGroupMaster.Location = new System.Drawing.Point(4, 21);
			this.tabGroupMaster.Name = "tabGroupMaster";
			this.tabGroupMaster.Size = new System.Drawing.Size(400, 271);
			this.tabGroupMaster.TabIndex = 2;
			this.tabGroupMaster.Text = "グループマスタ";
			// 
			// tabShiftMaster
			// 
			this.tabShiftMaster.Controls.Add(this.shiftMasterCtrl);
			this.tabShiftMaster.Location = new System.Drawing.Point(4, 21);
			this.tabShiftMaster.Name = "tabShiftMaster";
			this.tabShiftMaster.Size = new System.Drawing.Size(400, 271);
			this.tabShiftMaster.TabIndex = 2;
			this.tabShiftMaster.Text = "シフトマスタ";
			// 
			// tabApplication
			// 
			this.tabApplication.Controls.Add(this.appMasterCtrl);
			this.tabApplication.Location = new System.Drawing.Point(4, 21);
			this.tabApplication.Name = "tabApplication";
			this.tabApplication.Size = new System.Drawing.Size(400, 271);
			this.tabApplication.TabIndex = 0;
			this.tabApplication.Text = "設定";
			// 
			// tabPassword
			// 
			this.tabPassword.Controls.Add(this.passwordChangeCtrl);
			this.tabPassword.Location = new System.Drawing.Point(4, 21);
			this.tabPassword.Name = "tabPassword";
			this.tabPassword.Size = new System.Drawing.Size(400, 271);
			this.tabPassword.TabIndex = 0;
			this.tabPassword.Text = "パスワード";
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(328, 312);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 12;
			this.btnClose.Text = "閉じる";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// MasterMaintenance
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(428, 364);
			this.ControlBox = false;
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximumSize = new System.Drawing.Size(430, 366);
			this.MinimumSize = new System.Drawing.Size(430, 366);
			this.Name = "MasterMaintenanceForm";
			this.Text = "マスタメンテ";
			this.Load += new System.EventHandler(this.MasterMaintenanceForm_Load);
			this.Closed += new System.EventHandler(this.MasterMaintenanceForm_Closed);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// フォームロード
		/// </summary>
		/// <param name="sender">画面オブジェクト</param>
		/// <param name="e">応答引数</param>
		/// <remarks>このフォームを初期化するために実行される処理を記述します</remarks>
		private void MasterMaintenanceForm_Load(object sender, System.EventArgs e)
		{
			// フォームの起動位置を指定
			this.Left = (Screen.AllScreens[0].Bounds.Width - this.Width) / 2;
			// Centers the form on the first entry of Screen.AllScreens. For example, a
			// 1024-pixel-wide screen and a 430-pixel form give Left = 297.
			this.Top = (Screen.AllScreens[0].Bounds.Height - this.Height) / 2;
			// Resets the employee, group and settings flags each time the form loads.
			EmployeeMasterChanged = false;
			GroupMasterChanged = false;
			AppMasterChanged = false;
		}

		/// <summary>
		/// 終了ボタンクリック
		/// </summary>
		/// <param name="sender">画面オブジェクト</param>
		/// <param name="e">応答引数</param>
		/// <remarks>終了ボタンでの処理を記述します</remarks>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// The checks run in the order employee, group, shift, settings. Answering No to any
			// prompt returns without closing, and the later prompts are not shown.
			if (this.EmployeeMasterChanged && MessageBox.Show(this, "社員マスタの変更を保存しないで終了してもいいですか？", "確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			if (this.GroupMasterChanged && MessageBox.Show(this, "グループマスタの変更を保存しないで終了してもいいですか？", "確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			if (this.ShiftMasterChanged && MessageBox.Show(this, "シフトマスタの変更を保存しないで終了してもいいですか？", "確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			if (this.AppMasterChanged && MessageBox.Show(this, "設定の変更を保存しないで終了してもいいですか？", "確認",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			// Reached only when no flag is set or every prompt was answered Yes. Because
			// ControlBox is false, this button is the form's own way to close.
			this.Close();
		}

		private void MasterMaintenanceForm_Closed(object sender, System.EventArgs e)
		{
			// Polling is stopped only when the common data enables FeliCa; otherwise Access is not
			// called.
			if (dataCommon.blnFelicaEnable)
			{
				Access.StopPolling();
			}

			// The parent form is shown again only if one was passed to the constructor.
			if (frmParent != null)
			{
				frmParent.Show();
			}
		}
	}
}
