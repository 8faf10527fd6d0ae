/*
 * Asks for the password before the menu opens, as a modal dialog with no control box. OK compares
 * the box with the パスワード column of the first T設定マスタ row in the shared data set. On a match the
 * dialog closes with DialogResult.OK. On a miss it shows an error, empties the box and stays open.
 * Cancel closes through its DialogResult.Cancel setting without a handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Elrorex.Common.DB;

namespace SysaTec
{
	/// <summary>
	/// パスワード入力
	/// </summary>
	/// <remarks>
	/// <para>メニューに入る前にパスワードを確認するためのフォーム</para>
	/// </remarks>
	public class PasswordInputForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 共通データ
		/// </summary>
		private SysaTecData dataCommon;

		/// <summary>
		/// パスワード入力画面
		/// </summary>
		/// <param name="parentForm">呼出元フォーム</param>
		public PasswordInputForm(TimeRecorderForm parentForm)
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
			this.label1 = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Teal;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "パスワード";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtPassword
			// 
			this.txtPassword.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtPassword.Location = new System.Drawing.Point(120, 16);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(136, 20);
			this.txtPassword.TabIndex = 1;
			this.txtPassword.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(104, 56);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(184, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "キャンセル";
			// 
			// PasswordInputForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(272, 96);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PasswordInputForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "パスワード入力";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// OKボタンクリック
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The row is read on every click, so a password changed in the shared data set after
			// the dialog opened counts at once.
			DBData data = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
			if (txtPassword.Text != data.GetString("パスワード"))
			{
				MessageBox.Show(this, "パスワードが違います。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtPassword.Text = "";
				txtPassword.Focus();
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
