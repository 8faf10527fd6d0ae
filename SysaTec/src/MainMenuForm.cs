/*
 * Menu reached from the time recorder form that leads to master maintenance, monthly output, back
 * to the recorder, or exit. Master maintenance is shown non-modally while this menu is hidden.
 * Output runs as a modal dialog and is disposed as soon as it closes. Returning closes the menu,
 * re-shows the recorder form and restarts card polling only when the reader is enabled in the
 * shared data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysaTec
{
	/// <summary>
	/// メインメニュー
	/// </summary>
	/// <remarks>
	/// <para>マスタメンテ、出力、タイムレコーダへの戻り、終了を選ぶためのフォーム</para>
	/// </remarks>
	public class MainMenuForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnMasterMaintenance;
		private System.Windows.Forms.Button btnOutput;
		private System.Windows.Forms.Button btnReturn;
		private System.Windows.Forms.Button btnExit;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 共通データ
		/// </summary>
		private SysaTecData dataCommon;

		/// <summary>
		/// 親フォーム
		/// </summary>
		private TimeRecorderForm frmParent;

		/// <summary>
		/// メインメニュー画面
		/// </summary>
		/// <param name="parentForm">呼出元フォーム</param>
		public MainMenuForm(TimeRecorderForm parentForm)
		{
			InitializeComponent();
			// 共通データの参照
			dataCommon = SysaTecData.GetInstance();
			// 親フォームの参照
			frmParent = parentForm;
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
			this.btnMasterMaintenance = new System.Windows.Forms.Button();
			this.btnOutput = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnMasterMaintenance
			// 
			this.btnMasterMaintenance.BackColor = System.Drawing.SystemColors.Control;
			this.btnMasterMaintenance.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnMasterMaintenance.Location = new System.Drawing.Point(24, 24);
			this.btnMasterMaintenance.Name = "btnMasterMaintenance";
			this.btnMasterMaintenance.Size = new System.Drawing.Size(200, 44);
			this.btnMasterMaintenance.TabIndex = 0;
			this.btnMasterMaintenance.Text = "マスタメンテ";
			this.btnMasterMaintenance.Click += new System.EventHandler(this.btnMasterMaintenance_Click);
			// 
			// btnOutput
			// 
			this.btnOutput.BackColor = System.Drawing.SystemColors.Control;
			this.btnOutput.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnOutput.Location = new System.Drawing.Point(24, 80);
			this.btnOutput.Name = "btnOutput";
			this.btnOutput.Size = new System.Drawing.Size(200, 44);
			this.btnOutput.TabIndex = 1;
			this.btnOutput.Text = "出力";
			this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
			// 
			// btnReturn
			// 
			this.btnReturn.BackColor = System.Drawing.SystemColors.Control;
			this.btnReturn.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnReturn.Location = new System.Drawing.Point(24, 136);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(200, 44);
			this.btnReturn.TabIndex = 2;
			this.btnReturn.Text = "戻る";
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			// 
			// btnExit
			// 
			this.btnExit.BackColor = System.Drawing.SystemColors.Control;
			this.btnExit.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnExit.Location = new System.Drawing.Point(24, 192);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(200, 44);
			this.btnExit.TabIndex = 3;
			this.btnExit.Text = "終了";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// MainMenuForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.DarkGreen;
			this.ClientSize = new System.Drawing.Size(248, 260);
			this.ControlBox = false;
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.btnReturn);
			this.Controls.Add(this.btnOutput);
			this.Controls.Add(this.btnMasterMaintenance);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "MainMenuForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "メニュー";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// マスタメンテボタンクリック
		/// </summary>
		private void btnMasterMaintenance_Click(object sender, System.EventArgs e)
		{
			// マスタメンテは閉じるときにこの画面を再表示する
			MasterMaintenanceForm formMasterMaintenance = new MasterMaintenanceForm(this);
			Hide();
			// Show is non-modal, so this handler returns at once and the hidden menu stays alive
			// for the maintenance form to re-show.
			formMasterMaintenance.Show();
		}

		/// <summary>
		/// 出力ボタンクリック
		/// </summary>
		private void btnOutput_Click(object sender, System.EventArgs e)
		{
			MonthlyOutputForm formMonthlyOutput = new MonthlyOutputForm();
			formMonthlyOutput.ShowDialog(this);
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed
			// explicitly here.
			formMonthlyOutput.Dispose();
		}

		/// <summary>
		/// 戻るボタンクリック
		/// </summary>
		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			// The recorder form is only shown again, not recreated. Polling resumes solely under
			// blnFelicaEnable.
			this.Close();
			frmParent.Show();
			if (dataCommon.blnFelicaEnable)
			{
				// ポーリングを開始する
				frmParent.FelicaPollingStart();
			}
		}

		/// <summary>
		/// 終了ボタンクリック
		/// </summary>
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// タイムレコーダ画面は閉じられないため、スレッドのメッセージループごと終了する
			// （リーダライタは Program.Main が閉じる）
			Application.ExitThread();
		}
	}
}
