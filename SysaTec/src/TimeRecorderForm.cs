/*
 * Runs an attendance punch clock. A one-second timer keeps a date and time readout current, and
 * buttons pick a recording action (index 0–3) and a shift (index 0–4). A punch is written either
 * when a FeliCa card is reported through a window message, or when an employee is chosen in a
 * dialog after pressing the large central button. Both paths go through RegisterTimeRecord, which
 * first asks CheckDoubleActionEnable whether the same action already exists for that employee on
 * the same work day, then appends a row to the shared dataset and pushes it to the database.
 * Captions, codes, sounds, polling settings and the dataset all come from the shared SysaTecData
 * instance, and Rows[0] of "T設定マスタ" drives the layout, the shift display, the unregistered-card
 * policy and the double-punch policy. Card polling is stopped while a modal dialog is open and
 * restarted afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Text;
using Felica;
using Elrorex.Common.DB;
using Elrorex.Common.Sound;

namespace SysaTec
{
	/// <summary>
	/// The form is fixed at 800x600, has no control box and cancels every close request in
	/// TimeRecorderForm_Closing, so it can only leave the screen by being hidden, as btnMenu_Click
	/// does.
	/// </summary>
	public class TimeRecorderForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Timer tmrClock;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Button btnRecordingAction1;
		private System.Windows.Forms.Button btnRecordingAction2;
		private System.Windows.Forms.Button btnRecordingAction3;
		private System.Windows.Forms.Button btnRecordingAction4;
		private System.Windows.Forms.Button btnMenu;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Timer tmrMessage;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Shared singleton from SysaTecData.GetInstance(); holds the dataset, button captions and
		/// codes, sound file paths, polling settings and the card-found message id tested in
		/// WndProc.
		/// </summary>
		private SysaTecData				dataCommon;
		/// <summary>
		/// Index into dataCommon.propRecordingActionButton, assigned only in SetRecordingAction;
		/// the four action buttons pass 0 to 3, and DisplayMessage maps the same values to
		/// greetings.
		/// </summary>
		private int								RecordingAction;
		/// <summary>
		/// Index into dataCommon.propShiftButton, assigned only in SetShift with 0 to 4; it stays 0
		/// when one shift is configured because SetButtons then hides every shift button.
		/// </summary>
		private int								RecordingShift;
		private System.Windows.Forms.Label lblRecordingActionBack;
		private System.Windows.Forms.Button btnRecordingAction;
		private System.Windows.Forms.Button btnShift1;
		private System.Windows.Forms.Button btnShift2;
		private System.Windows.Forms.Button btnShift3;
		private System.Windows.Forms.Button btnShift4;
		private System.Windows.Forms.Button btnShift5;

		private Form							frmParent;
		/// <summary>
		/// Lets SetShiftButtons fill the five shift captions in a loop; it is filled in the
		/// constructor right after InitializeComponent creates the buttons.
		/// </summary>
		private Button[]						btnShift = new Button[5];

		public TimeRecorderForm(Form parentForm)
		{
			InitializeComponent();

			// This must happen before SetShiftButtons below, or its loop would dereference empty
			// array slots.
			btnShift[0] = btnShift1;
			btnShift[1] = btnShift2;
			btnShift[2] = btnShift3;
			btnShift[3] = btnShift4;
			btnShift[4] = btnShift5;

			// 共通データ
			dataCommon = SysaTecData.GetInstance();
			frmParent = parentForm;

			//「記録内容」「シフト」ボタンを表示
			btnRecordingAction1.Text	= dataCommon.propRecordingActionButton[0].Caption;
			btnRecordingAction2.Text	= dataCommon.propRecordingActionButton[1].Caption;
			btnRecordingAction3.Text	= dataCommon.propRecordingActionButton[2].Caption;
			btnRecordingAction4.Text	= dataCommon.propRecordingActionButton[3].Caption;
			// Called once here so the readout is filled before the first clock tick a second
			// later.
			SetShiftButtons();
			DisplayClock();

			// 記録内容を「出勤」、シフトを「１」に設定する
			SetRecordingAction(0);
			// SetRecordingAction(0) runs while RecordingShift still holds its default 0, so the
			// first caption build already has a valid shift index; SetShift(0) then rebuilds it.
			SetShift(0);
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container owns the two timers created with it in InitializeComponent, so
			// disposing it disposes them too.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナ生成コード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnRecordingAction1 = new System.Windows.Forms.Button();
			this.btnRecordingAction3 = new System.Windows.Forms.Button();
			this.btnRecordingAction4 = new System.Windows.Forms.Button();
			this.btnRecordingAction2 = new System.Windows.Forms.Button();
			this.tmrClock = new System.Windows.Forms.Timer(this.components);
			this.btnMenu = new System.Windows.Forms.Button();
			this.lblTime = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.btnShift5 = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lblRecordingActionBack = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.tmrMessage = new System.Windows.Forms.Timer(this.components);
			this.btnRecordingAction = new System.Windows.Forms.Button();
			this.btnShift1 = new System.Windows.Forms.Button();
			this.btnShift2 = new System.Windows.Forms.Button();
			this.btnShift3 = new System.Windows.Forms.Button();
			this.btnShift4 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnRecordingAction1
			// 
			this.btnRecordingAction1.BackColor = System.Drawing.SystemColors.Control;
			this.btnRecordingAction1.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
			this.btnRecordingAction1.Name = "btnRecordingAction1";
			this.btnRecordingAction1.Size = new System.Drawing.Size(152, 36);
			this.btnRecordingAction1.TabIndex = 5;
			this.btnRecordingAction1.UseVisualStyleBackColor = false;
			this.btnRecordingAction1.Enter += new System.EventHandler(this.btnRecordingAction1_Enter);
			this.btnRecordingAction1.Click += new System.EventHandler(this.btnRecordingAction1_Click);
			// 
			// btnRecordingAction3
			// 
			this.btnRecordingAction3.BackColor = System.Drawing.SystemColors.Control;
			this.btnRecordingAction3.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnRecordingAction3.Location = new System.Drawing.Point(448, 220);
			this.btnRecordingAction3.Name = "btnRecordingAction3";
			this.btnRecordingAction3.Size = new System.Drawing.Size(152, 36);
			this.btnRecordingAction3.TabIndex = 7;
			this.btnRecordingAction3.UseVisualStyleBackColor = false;
			this.btnRecordingAction3.Enter += new System.EventHandler(this.btnRecordingAction3_Enter);
			this.btnRecordingAction3.Click += new System.EventHandler(this.btnRecordingAction3_Click);
			// 
			// btnRecordingAction4
			// 
			this.btnRecordingAction4.BackColor = System.Drawing.SystemColors.Control;
			this.btnRecordingAction4.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnRecordingAction4.Location = new System.Drawing.Point(608, 220);
			this.btnRecordingAction4.Name = "btnRecordingAction4";
			this.btnRecordingAction4.Size = new System.Drawing.Size(152, 36);
			this.btnRecordingAction4.TabIndex = 8;
			this.btnRecordingAction4.UseVisualStyleBackColor = false;
			this.btnRecordingAction4.Enter += new System.EventHandler(this.btnRecordingAction4_Enter);
			this.btnRecordingAction4.Click += new System.EventHandler(this.btnRecordingAction4_Click);
			// 
			// btnRecordingAction2
			// 
			this.btnRecordingAction2.BackColor = System.Drawing.SystemColors.Control;
			this.btnRecordingAction2.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
			this.btnRecordingAction2.Name = "btnRecordingAction2";
			this.btnRecordingAction2.Size = new System.Drawing.Size(152, 36);
			this.btnRecordingAction2.TabIndex = 6;
			this.btnRecordingAction2.UseVisualStyleBackColor = false;
			this.btnRecordingAction2.Enter += new System.EventHandler(this.btnRecordingAction2_Enter);
			this.btnRecordingAction2.Click += new System.EventHandler(this.btnRecordingAction2_Click);
			// 
			// tmrClock
			// 
			this.tmrClock.Enabled = true;
			this.tmrClock.Interval = 1000;
			this.tmrClock.Tick += new System.EventHandler(this.tmrClock_Tick);
			// 
			// btnMenu
			// 
			this.btnMenu.BackColor = System.Drawing.SystemColors.Control;
			this.btnMenu.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnMenu.Location = new System.Drawing.Point(608, 352);
			this.btnMenu.Name = "btnMenu";
			this.btnMenu.Size = new System.Drawing.Size(152, 36);
			this.btnMenu.TabIndex = 10;
			this.btnMenu.Text = "メニュー";
			this.btnMenu.UseVisualStyleBackColor = false;
			this.btnMenu.Enter += new System.EventHandler(this.btnMenu_Enter);
			this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
			// 
			// lblTime
			// 
			this.lblTime.BackColor = System.Drawing.Color.Orange;
			this.lblTime.Font = new System.Drawing.Font("ＭＳ ゴシック", 80.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTime.Location = new System.Drawing.Point(440, 40);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(320, 104);
			this.lblTime.TabIndex = 2;
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblDate
			// 
			this.lblDate.BackColor = System.Drawing.Color.Orange;
			this.lblDate.Font = new System.Drawing.Font("MS UI Gothic", 60F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblDate.Location = new System.Drawing.Point(32, 56);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(392, 88);
			this.lblDate.TabIndex = 1;
			this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnShift5
			// 
			this.btnShift5.BackColor = System.Drawing.SystemColors.Control;
			this.btnShift5.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnShift5.Location = new System.Drawing.Point(448, 352);
			this.btnShift5.Name = "btnShift5";
			this.btnShift5.Size = new System.Drawing.Size(152, 36);
			this.btnShift5.TabIndex = 9;
			this.btnShift5.UseVisualStyleBackColor = false;
			this.btnShift5.Enter += new System.EventHandler(this.btnShift5_Enter);
			this.btnShift5.Click += new System.EventHandler(this.btnShift5_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Orange;
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(744, 128);
			this.label1.TabIndex = 0;
			// 
			// lblRecordingActionBack
			// 
			this.lblRecordingActionBack.BackColor = System.Drawing.Color.Orange;
			this.lblRecordingActionBack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblRecordingActionBack.Location = new System.Drawing.Point(24, 168);
			this.lblRecordingActionBack.Name = "lblRecordingActionBack";
			this.lblRecordingActionBack.Size = new System.Drawing.Size(744, 228);
			this.lblRecordingActionBack.TabIndex = 3;
			// 
			// lblMessage
			// 
			this.lblMessage.BackColor = System.Drawing.Color.Orange;
			this.lblMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblMessage.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblMessage.Location = new System.Drawing.Point(24, 412);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(744, 140);
			this.lblMessage.TabIndex = 11;
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tmrMessage
			// 
			this.tmrMessage.Interval = 3000;
			this.tmrMessage.Tick += new System.EventHandler(this.tmrMessage_Tick);
			// 
			// btnRecordingAction
			// 
			this.btnRecordingAction.Font = new System.Drawing.Font("MS UI Gothic", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnRecordingAction.Location = new System.Drawing.Point(32, 176);
			this.btnRecordingAction.Name = "btnRecordingAction";
			this.btnRecordingAction.Size = new System.Drawing.Size(400, 212);
			this.btnRecordingAction.TabIndex = 4;
			this.btnRecordingAction.Click += new System.EventHandler(this.btnRecordingAction_Click);
			// 
			// btnShift1
			// 
			this.btnShift1.BackColor = System.Drawing.SystemColors.Control;
			this.btnShift1.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnShift1.Location = new System.Drawing.Point(448, 264);
			this.btnShift1.Name = "btnShift1";
			this.btnShift1.Size = new System.Drawing.Size(152, 36);
			this.btnShift1.TabIndex = 12;
			this.btnShift1.UseVisualStyleBackColor = false;
			this.btnShift1.Enter += new System.EventHandler(this.btnShift1_Enter);
			this.btnShift1.Click += new System.EventHandler(this.btnShift1_Click);
			// 
			// btnShift2
			// 
			this.btnShift2.BackColor = System.Drawing.SystemColors.Control;
			this.btnShift2.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnShift2.Location = new System.Drawing.Point(608, 264);
			this.btnShift2.Name = "btnShift2";
			this.btnShift2.Size = new System.Drawing.Size(152, 36);
			this.btnShift2.TabIndex = 13;
			this.btnShift2.UseVisualStyleBackColor = false;
			this.btnShift2.Enter += new System.EventHandler(this.btnShift2_Enter);
			this.btnShift2.Click += new System.EventHandler(this.btnShift2_Click);
			// 
			// btnShift3
			// 
			this.btnShift3.BackColor = System.Drawing.SystemColors.Control;
			this.btnShift3.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnShift3.Location = new System.Drawing.Point(448, 308);
			this.btnShift3.Name = "btnShift3";
			this.btnShift3.Size = new System.Drawing.Size(152, 36);
			this.btnShift3.TabIndex = 14;
			this.btnShift3.UseVisualStyleBackColor = false;
			this.btnShift3.Enter += new System.EventHandler(this.btnShift3_Enter);
			this.btnShift3.Click += new System.EventHandler(this.btnShift3_Click);
			// 
			// btnShift4
			// 
			this.btnShift4.BackColor = System.Drawing.SystemColors.Control;
			this.btnShift4.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnShift4.Location = new System.Drawing.Point(608, 308);
			this.btnShift4.Name = "btnShift4";
			this.btnShift4.Size = new System.Drawing.Size(152, 36);
			this.btnShift4.TabIndex = 15;
			this.btnShift4.UseVisualStyleBackColor = false;
			this.btnShift4.Enter += new System.EventHandler(this.btnShift4_Enter);
			this.btnShift4.Click += new System.EventHandler(this.btnShift4_Click);
			// 
			// TimeRecorderForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.DarkGreen;
			this.ClientSize = new System.Drawing.Size(794, 575);
			this.ControlBox = false;
			this.Controls.Add(this.btnShift4);
			this.Controls.Add(this.btnShift3);
			this.Controls.Add(this.btnShift2);
			this.Controls.Add(this.btnShift1);
			this.Controls.Add(this.btnRecordingAction);
			this.Controls.Add(this.btnShift5);
			this.Controls.Add(this.btnMenu);
			this.Controls.Add(this.lblDate);
			this.Controls.Add(this.btnRecordingAction2);
			this.Controls.Add(this.btnRecordingAction4);
			this.Controls.Add(this.btnRecordingAction3);
			this.Controls.Add(this.btnRecordingAction1);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblRecordingActionBack);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximumSize = new System.Drawing.Size(800, 600);
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "TimeRecorderForm";
			this.Text = "SysaTec";
			this.Closed += new System.EventHandler(this.TimeRecorderForm_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TimeRecorderForm_Closing);
			this.Load += new System.EventHandler(this.TimeRecorderForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Messages other than the card-found id go straight to base.WndProc; the card-found
		/// message reaches base.WndProc only after a punch attempt, because each failure branch
		/// below returns early.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// The id is a runtime value held in dataCommon, so it is compared with == rather than
			// used as a switch case.
			if (m.Msg == dataCommon.wmCardFind)
			{
				string strEmployeeCode;
				string	strName;
				int	nNumberOfCards = 0;

				// カード枚数を取得する
				if (!Access.GetNumberOfCards(ref nNumberOfCards))
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("エラー：カード枚数を取得できませんでした。");
					return;
				}
				// Zero cards and several cards are both rejected; only exactly one card proceeds
				// to GetLastCardInformation.
				if (nNumberOfCards != 1)
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("エラー：カードは1枚ずつ読み取らせて下さい。");
					return;
				}

				// カード情報を取得する
				CardInformation cardInformation;
				if (!Access.GetLastCardInformation(1, out cardInformation))
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("エラー：カードを読み取れませんでした。もう一度読み取らせて下さい。");
					return;
				}

				// カードの社員番号を取得する
				DBData	data;
				// When the lookup fails and "未登録使用不可" is not 1, the code falls through and punches
				// with whatever the out parameters hold. DisplayMessage prints its
				// unregistered-card text when strName is null, and RegisterTimeRecord adds no
				// employee-number parameter when the code is null.
				if (!dataCommon.GetEmployeeCodeByFelicaID(cardInformation.GetIDm(), out strEmployeeCode, out strName))
				{
					// 登録されていないカードの場合
					data = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
					if (data.GetInteger("未登録使用不可") == 1)
					{
						JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
						DisplayMessage("エラー：登録されていないカードです。");
						return;
					}
				}

				// 時刻を取得する
				DateTime dtTime = DateTime.Now;

				// 打刻する
				RegisterTimeRecordStatus status = RegisterTimeRecord(cardInformation.GetIDm(), strEmployeeCode, dtTime);
				// strSoundFile1 plays only on success and strSoundFile2 on every rejection or
				// error; the success greeting uses the same RecordingAction that
				// RegisterTimeRecord just used.
				if (status == RegisterTimeRecordStatus.Success)
				{
					JsSound.PlaySound(dataCommon.strSoundFile1, 0, JsSound.SND_ASYNC);
					DisplayMessage(strName, RecordingAction);
				}
				else if (status == RegisterTimeRecordStatus.DoubleActionNotAllowed)
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("既に打刻されています。");
				}
				else
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("予期せぬエラーが発生しました。打刻は記録されません。");
				}
			}

			// 基本クラスのウィンドウプロシージャを呼ぶ
			base.WndProc(ref m);
		}

		/// <summary>
		/// Fires every 1000 ms per the designer settings, so a minute change shows within about a
		/// second.
		/// </summary>
		private void tmrClock_Tick(object sender, System.EventArgs e)
		{
			DisplayClock();
		}

		/// <summary>
		/// tmrMessage runs at 3000 ms, so each message disappears three seconds after
		/// DisplayMessage last restarted the timer.
		/// </summary>
		private void tmrMessage_Tick(object sender, System.EventArgs e)
		{
			lblMessage.Text = null;
		}

		/// <summary>
		/// Centers on Screen.AllScreens[0], not necessarily the screen the form opens on; a
		/// 1024x768 first display and the 800x600 form give Left = 112 and Top = 84.
		/// </summary>
		private void TimeRecorderForm_Load(object sender, System.EventArgs e)
		{
			// ディスプレイ0に表示する
			Left = (Screen.AllScreens[0].Bounds.Width - Width) / 2;
			Top = (Screen.AllScreens[0].Bounds.Height - Height) / 2;

			// The layout depends on the settings row, so it is applied here on load; the
			// constructor only sets captions and the default selection.
			SetButtons();

			// ポーリングを開始する
			if (dataCommon.blnFelicaEnable)
			{
				FelicaPollingStart();
			}
		}

		/// <summary>
		/// Each start and stop of polling in this form is guarded by the same blnFelicaEnable flag.
		/// </summary>
		private void TimeRecorderForm_Closed(object sender, System.EventArgs e)
		{
			// ポーリングを停止する
			if (dataCommon.blnFelicaEnable)
			{
				FelicaPollingStop();
			}
		}

		/// <summary>
		/// Polling is stopped before the password dialog so cards are not punched while it is up.
		/// On cancel, polling restarts and the clock stays. On success, the clock is hidden rather
		/// than closed and polling stays stopped, so returning to this form requires calling the
		/// public FelicaPollingStart again.
		/// </summary>
		private void btnMenu_Click(object sender, System.EventArgs e)
		{
			if (dataCommon.blnFelicaEnable)
			{
				// ポーリングを停止する
				FelicaPollingStop();
			}

			PasswordInputForm formPasswordInput = new PasswordInputForm(this);
			formPasswordInput.ShowDialog();
			if (formPasswordInput.DialogResult == DialogResult.Cancel)
			{
				formPasswordInput.Dispose();
				if (dataCommon.blnFelicaEnable)
				{
					// ポーリングを開始する
					FelicaPollingStart();
				}
				return;
			}
			formPasswordInput.Dispose();

			// This form is hidden, not disposed, so its selected action and shift survive while
			// the menu is open.
			MainMenuForm formMainMenu = new MainMenuForm(this);
			Hide();
			formMainMenu.Show();
		}

		/// <summary>
		/// Manual punch path for employees without a card; polling is paused around the employee
		/// dialog and resumed afterwards whatever the dialog result.
		/// </summary>
		private void btnRecordingAction_Click(object sender, System.EventArgs e)
		{
			if (dataCommon.blnFelicaEnable)
			{
				// ポーリングを停止する
				FelicaPollingStop();
			}

			string	strName;
			// The time is taken before the dialog opens, so the punch records the moment the
			// button was pressed, not the moment the employee was picked.
			DateTime dtTime = DateTime.Now;

			// 社員を選んで打刻する
			EmployeeSelectForm	form = new EmployeeSelectForm(RecordingAction);
			form.ShowDialog();
			// Only OK punches; any other result just disposes the dialog. The FeliCa id is passed
			// as null, so RegisterTimeRecord adds no FelicaID parameter for manual punches.
			if (form.DialogResult == DialogResult.OK)
			{
				// 社員番号から社員名取得
				dataCommon.GetEmployeeNameByEmployeeCode(form.EmployeeCode, out strName);

				// 打刻する
				RegisterTimeRecordStatus status = RegisterTimeRecord(null, form.EmployeeCode, dtTime);
				// Same outcome handling as the card path in WndProc, including the three-second
				// message.
				if (status == RegisterTimeRecordStatus.Success)
				{
					JsSound.PlaySound(dataCommon.strSoundFile1, 0, JsSound.SND_ASYNC);
					DisplayMessage(strName, RecordingAction);
				}
				else if (status == RegisterTimeRecordStatus.DoubleActionNotAllowed)
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("既に打刻されています。");
				}
				else
				{
					JsSound.PlaySound(dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC);
					DisplayMessage("予期せぬエラーが発生しました。打刻は記録されません。");
				}
			}
			form.Dispose();

			if (dataCommon.blnFelicaEnable)
			{
				// ポーリングを開始する
				FelicaPollingStart();
			}
		}

		// シフトボタンの表示を設定する
		public void SetShiftButtons()
		{
			int	i;
			// Five is the fixed size of btnShift, so propShiftButton needs at least five entries
			// whatever shift count is configured.
			for (i=0; i<5; i++)
			{
				this.btnShift[i].Text = dataCommon.propShiftButton[i].Caption;
			}
		}

		// 記録内容を設定する
		public void SetRecordingAction(int recordingAction)
		{
			// Storing the index and rebuilding the big button together keeps its caption and
			// colour in step with the selection.
			RecordingAction = recordingAction;
			SetRecordingActionButton();
		}

		// シフトを設定する
		public void SetShift(int shift)
		{
			RecordingShift = shift;
			SetRecordingActionButton();
		}

		// 記録内容ボタンの表示を設定する
		private void SetRecordingActionButton()
		{
			// The caption is rebuilt from scratch from the current RecordingAction and
			// RecordingShift on every call.
			StringBuilder	builder = new StringBuilder();
			DBData data = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);

			// 複数シフトの場合のみシフトのコードを使用する
			if (data.GetInteger("シフト数") > 1)
			{
				// Example: shift caption "A" and action caption "出勤" give "A/出勤"; with a shift
				// count of 1 the same selection shows just "出勤".
				builder.Append(dataCommon.propShiftButton[RecordingShift].Caption);
				builder.Append("/");
			}

			builder.Append(dataCommon.propRecordingActionButton[RecordingAction].Caption);
			btnRecordingAction.Text = builder.ToString();
			// The back colour follows the selected action only; the shift never changes it.
			btnRecordingAction.BackColor = dataCommon.propRecordingActionButton[RecordingAction].BackColor;
		}

		// ボタンの表示を設定する
		public void SetButtons()
		{
			// "シフト数" selects one of five layouts, and a value outside 1 to 5 matches no case and
			// leaves the designer layout as is. "外出再入使用不可" equal to 0 shows all four action
			// buttons; any other value shows only the first two.
			DBData data = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
			int shiftCount = data.GetInteger("シフト数");

			if (data.GetInteger("外出再入使用不可") == 0)
			{
				// 「外出」「再入」ボタン有り
				switch (shiftCount)
				{
					// All layouts share two 152-pixel columns at x = 448 and x = 608 with an
					// 8-pixel gap, filling y = 176 to 388, and a full-width menu is 312 = 152 + 8
					// + 152 wide. Here two rows of 80 at 176 and 264 end at 344, leaving 352 to
					// 388 for the menu.
					case 1:
						//「出勤」「外出」「再入」「退勤」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 80);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 80);

						btnRecordingAction3.Visible = true;
						btnRecordingAction3.Location = new System.Drawing.Point(448, 264);
						btnRecordingAction3.Size = new System.Drawing.Size(152, 80);

						btnRecordingAction4.Visible = true;
						btnRecordingAction4.Location = new System.Drawing.Point(608, 264);
						btnRecordingAction4.Size = new System.Drawing.Size(152, 80);

						btnShift1.Visible = false;
						btnShift2.Visible = false;
						btnShift3.Visible = false;
						btnShift4.Visible = false;
						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(448, 352);
						btnMenu.Size = new System.Drawing.Size(312, 36);
						break;
					// Three rows of 48 at 176, 232 and 296 end at 344, so the menu keeps its
					// full-width 36-pixel slot at 352.
					case 2:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 48);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 48);

						btnRecordingAction3.Visible = true;
						btnRecordingAction3.Location = new System.Drawing.Point(448, 232);
						btnRecordingAction3.Size = new System.Drawing.Size(152, 48);

						btnRecordingAction4.Visible = true;
						btnRecordingAction4.Location = new System.Drawing.Point(608, 232);
						btnRecordingAction4.Size = new System.Drawing.Size(152, 48);

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 296);
						btnShift1.Size = new System.Drawing.Size(152, 48);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 296);
						btnShift2.Size = new System.Drawing.Size(152, 48);

						btnShift3.Visible = false;
						btnShift4.Visible = false;
						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(448, 352);
						btnMenu.Size = new System.Drawing.Size(312, 36);
						break;
					// With seven buttons the menu takes the right cell of the fourth row at 343,
					// and 343 + 45 reaches the same bottom edge of 388.
					case 3:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「シフト３記録内容」「シフト３」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 45);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 45);

						btnRecordingAction3.Visible = true;
						btnRecordingAction3.Location = new System.Drawing.Point(448, 229);
						btnRecordingAction3.Size = new System.Drawing.Size(152, 45);

						btnRecordingAction4.Visible = true;
						btnRecordingAction4.Location = new System.Drawing.Point(608, 229);
						btnRecordingAction4.Size = new System.Drawing.Size(152, 45);

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 290);
						btnShift1.Size = new System.Drawing.Size(152, 45);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 290);
						btnShift2.Size = new System.Drawing.Size(152, 45);

						btnShift3.Visible = true;
						btnShift3.Location = new System.Drawing.Point(448, 343);
						btnShift3.Size = new System.Drawing.Size(152, 45);

						btnShift4.Visible = false;
						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(608, 343);
						btnMenu.Size = new System.Drawing.Size(152, 45);
						break;
					case 4:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「シフト３記録内容」「シフト３」
						//「シフト４記録内容」「シフト４」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 34);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 34);

						btnRecordingAction3.Visible = true;
						btnRecordingAction3.Location = new System.Drawing.Point(448, 218);
						btnRecordingAction3.Size = new System.Drawing.Size(152, 35);

						btnRecordingAction4.Visible = true;
						btnRecordingAction4.Location = new System.Drawing.Point(608, 218);
						btnRecordingAction4.Size = new System.Drawing.Size(152, 35);

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 269);
						btnShift1.Size = new System.Drawing.Size(152, 34);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 269);
						btnShift2.Size = new System.Drawing.Size(152, 34);

						btnShift3.Visible = true;
						btnShift3.Location = new System.Drawing.Point(448, 311);
						btnShift3.Size = new System.Drawing.Size(152, 35);

						btnShift4.Visible = true;
						btnShift4.Location = new System.Drawing.Point(608, 311);
						btnShift4.Size = new System.Drawing.Size(152, 35);

						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(448, 354);
						btnMenu.Size = new System.Drawing.Size(312, 34);
						break;
					// Shift 5 and the menu share the last row, as in the three-shift layout.
					case 5:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「シフト３記録内容」「シフト３」
						//「シフト４記録内容」「シフト４」
						//「シフト５記録内容」「シフト５」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 34);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 34);

						btnRecordingAction3.Visible = true;
						btnRecordingAction3.Location = new System.Drawing.Point(448, 218);
						btnRecordingAction3.Size = new System.Drawing.Size(152, 35);

						btnRecordingAction4.Visible = true;
						btnRecordingAction4.Location = new System.Drawing.Point(608, 218);
						btnRecordingAction4.Size = new System.Drawing.Size(152, 35);

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 269);
						btnShift1.Size = new System.Drawing.Size(152, 34);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 269);
						btnShift2.Size = new System.Drawing.Size(152, 34);

						btnShift3.Visible = true;
						btnShift3.Location = new System.Drawing.Point(448, 311);
						btnShift3.Size = new System.Drawing.Size(152, 35);

						btnShift4.Visible = true;
						btnShift4.Location = new System.Drawing.Point(608, 311);
						btnShift4.Size = new System.Drawing.Size(152, 35);

						btnShift5.Visible = true;
						btnShift5.Location = new System.Drawing.Point(448, 354);
						btnShift5.Size = new System.Drawing.Size(152, 34);

						btnMenu.Location = new System.Drawing.Point(608, 354);
						btnMenu.Size = new System.Drawing.Size(152, 34);
						break;
				}
			}
			else
			{
				// 「外出」「再入」ボタン無し
				switch (shiftCount)
				{
					// Without outing buttons, only action indexes 0 and 1 can be chosen from this
					// screen, since buttons 3 and 4 are hidden; the two remaining buttons stretch
					// to 168 pixels tall.
					case 1:
						//「出勤」「退勤」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 168);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 168);

						btnRecordingAction3.Visible = false;
						btnRecordingAction4.Visible = false;
						btnShift1.Visible = false;
						btnShift2.Visible = false;
						btnShift3.Visible = false;
						btnShift4.Visible = false;
						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(448, 352);
						btnMenu.Size = new System.Drawing.Size(312, 36);
						break;
					case 2:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 76);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 76);

						btnRecordingAction3.Visible = false;
						btnRecordingAction4.Visible = false;

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 268);
						btnShift1.Size = new System.Drawing.Size(152, 76);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 268);
						btnShift2.Size = new System.Drawing.Size(152, 76);

						btnShift3.Visible = false;
						btnShift4.Visible = false;
						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(448, 352);
						btnMenu.Size = new System.Drawing.Size(312, 36);
						break;
					case 3:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「シフト３記録内容」「シフト３」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 62);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 62);

						btnRecordingAction3.Visible = false;
						btnRecordingAction4.Visible = false;

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 254);
						btnShift1.Size = new System.Drawing.Size(152, 63);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 254);
						btnShift2.Size = new System.Drawing.Size(152, 63);

						btnShift3.Visible = true;
						btnShift3.Location = new System.Drawing.Point(448, 325);
						btnShift3.Size = new System.Drawing.Size(152, 63);

						btnShift4.Visible = false;
						btnShift5.Visible = false;

						// Odd shift counts leave the right cell of the last row free, so the menu
						// shrinks to half width there.
						btnMenu.Location = new System.Drawing.Point(608, 325);
						btnMenu.Size = new System.Drawing.Size(152, 63);
						break;
					case 4:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「シフト３記録内容」「シフト３」
						//「シフト４記録内容」「シフト４」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 48);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 48);

						btnRecordingAction3.Visible = false;
						btnRecordingAction4.Visible = false;

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 240);
						btnShift1.Size = new System.Drawing.Size(152, 48);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 240);
						btnShift2.Size = new System.Drawing.Size(152, 48);

						btnShift3.Visible = true;
						btnShift3.Location = new System.Drawing.Point(448, 296);
						btnShift3.Size = new System.Drawing.Size(152, 48);
						
						btnShift4.Visible = true;
						btnShift4.Location = new System.Drawing.Point(608, 296);
						btnShift4.Size = new System.Drawing.Size(152, 48);

						btnShift5.Visible = false;

						btnMenu.Location = new System.Drawing.Point(448, 352);
						btnMenu.Size = new System.Drawing.Size(312, 36);
						break;
					case 5:
						//「シフト１記録内容」「シフト１」
						//「シフト２記録内容」「シフト２」
						//「シフト３記録内容」「シフト３」
						//「シフト４記録内容」「シフト４」
						//「シフト５記録内容」「シフト５」
						//「メニュー」
						btnRecordingAction1.Visible = true;
						btnRecordingAction1.Location = new System.Drawing.Point(448, 176);
						btnRecordingAction1.Size = new System.Drawing.Size(152, 45);

						btnRecordingAction2.Visible = true;
						btnRecordingAction2.Location = new System.Drawing.Point(608, 176);
						btnRecordingAction2.Size = new System.Drawing.Size(152, 45);

						btnRecordingAction3.Visible = false;
						btnRecordingAction4.Visible = false;

						btnShift1.Visible = true;
						btnShift1.Location = new System.Drawing.Point(448, 237);
						btnShift1.Size = new System.Drawing.Size(152, 45);

						btnShift2.Visible = true;
						btnShift2.Location = new System.Drawing.Point(608, 237);
						btnShift2.Size = new System.Drawing.Size(152, 45);

						btnShift3.Visible = true;
						btnShift3.Location = new System.Drawing.Point(448, 290);
						btnShift3.Size = new System.Drawing.Size(152, 45);
						
						btnShift4.Visible = true;
						btnShift4.Location = new System.Drawing.Point(608, 290);
						btnShift4.Size = new System.Drawing.Size(152, 45);

						btnShift5.Visible = true;
						btnShift5.Location = new System.Drawing.Point(448, 343);
						btnShift5.Size = new System.Drawing.Size(152, 45);

						btnMenu.Location = new System.Drawing.Point(608, 343);
						btnMenu.Size = new System.Drawing.Size(152, 45);
						break;
				}
			}
		}

		// 現在時刻を表示する
		private void DisplayClock()
		{
			// All parts are read from one DateTime.Now value, so the date and time cannot disagree
			// around midnight.
			DateTime			now = DateTime.Now;
			JapaneseCalendar	jcl = new JapaneseCalendar();
			int					year = jcl.GetYear(now);
			int					month = jcl.GetMonth(now);
			int					day = jcl.GetDayOfMonth(now);
			string				week = null;
			int					hour = jcl.GetHour(now);
			int					minute = jcl.GetMinute(now);
			int					second = jcl.GetSecond(now);

			// Maps the weekday to its one-character Japanese name shown in brackets after the
			// date.
			switch (jcl.GetDayOfWeek(now))
			{
				case DayOfWeek.Sunday:
					week = "日";
					break;
				case DayOfWeek.Monday:
					week = "月";
					break;
				case DayOfWeek.Tuesday:
					week = "火";
					break;
				case DayOfWeek.Wednesday:
					week = "水";
					break;
				case DayOfWeek.Thursday:
					week = "木";
					break;
				case DayOfWeek.Friday:
					week = "金";
					break;
				case DayOfWeek.Saturday:
					week = "土";
					break;
			}

			// Month and day are unpadded, and only the minute is zero-padded, so 9:05 shows as
			// "9:05" and 17:30 as "17:30".
			lblDate.Text = string.Format("{0}/{1}（{2})", month, day, week);
			lblTime.Text = string.Format("{0}:{1:00}", hour, minute);
		}

		// カードで打刻した時のメッセージを表示する
		private void DisplayMessage(string strName, int recordingAction)
		{
			// Builds the greeting for a successful punch, then hands it to the one-argument
			// overload so it goes through the same three-second timer.
			StringBuilder message = new StringBuilder();

			// A null name means the lookup found nobody; this text is shown even though the punch
			// itself succeeded.
			if (strName == null)
			{
				message.Append("登録されていないFeliCaです。責任者に連絡して下さい。");
			}
			else
			{
				message.Append(strName);
				message.Append(" さん");
				// Values outside 0 to 3 add no greeting, leaving just the name followed by "さん".
				switch (recordingAction)
				{
					case 0:
						message.Append("、おはようございます。");
						break;
					case 1:
						message.Append("、おつかれさまでした。");
						break;
					case 2:
						message.Append("、行ってらっしゃい。");
						break;
					case 3:
						message.Append("、お帰りなさい。");
						break;
				}
			}

			DisplayMessage(message.ToString());
		}

		// メッセージを表示する
		private void DisplayMessage(string msg)
		{
			// Stopping before restarting resets the countdown, so a message shown two seconds into
			// an earlier one still gets its full three seconds.
			tmrMessage.Stop();
			lblMessage.Text = msg;
			tmrMessage.Start();
		}

		// 打刻する
		private RegisterTimeRecordStatus RegisterTimeRecord(string strFelicaID, string strEmployeeCode, DateTime dtTime)
		{
			// The action and shift codes come from the current selection, through the same indexes
			// used for the button captions.
			string	strRecordingActionCode = dataCommon.propRecordingActionButton[RecordingAction].RecordingActionCode;
			string	strShiftCode = dataCommon.propShiftButton[RecordingShift].ShiftCode;
			DBManager	db = null;

			try
			{
				// 二重打刻不可の場合、二重打刻かをチェック
				if (!CheckDoubleActionEnable(strEmployeeCode, strRecordingActionCode, strShiftCode, dtTime))
				{
					return RegisterTimeRecordStatus.DoubleActionNotAllowed;
				}

				// 時刻を記録する
				db = new DBManager(dataCommon.ConnectionString);

				// データセットのテーブルに行を加え、データベースに登録する 
				DataRow row = dataCommon.dsTimeRecorder.Tables["T出退勤時刻"].NewRow();
				// The new row goes into the shared dataset table, which CheckDoubleActionEnable
				// has just cleared and refilled when double punching is disallowed.
				row["FelicaID"] = strFelicaID;
				row["社員番号"] = strEmployeeCode;
				row["打刻種別コード"] = strRecordingActionCode;
				row["シフトコード"] = strShiftCode;
				// Seconds are dropped: a card read at 08:59:59 is stored with "08:59" as its time
				// part, in the "yyyy/MM/dd HH:mm" form.
				row["時刻"] = dtTime.ToString("yyyy/MM/dd HH:mm");
				dataCommon.dsTimeRecorder.Tables["T出退勤時刻"].Rows.Add(row);
				DBUpdateQuery query = new DBUpdateQuery("T出退勤時刻");
				query.AddFrom("T出退勤時刻");
				// A null FelicaID (manual punch) or a null employee number leaves that column out
				// of the update query's parameters.
				if (strFelicaID!=null)			query.AddParam("FelicaID");
				if (strEmployeeCode!=null)		query.AddParam("社員番号");
				query.AddParam("打刻種別コード");
				query.AddParam("シフトコード");
				query.AddParam("時刻");
				db.UpdateDataSet(dataCommon.dsTimeRecorder, query);
				dataCommon.RefreshTimeRecordData();
			}
			catch (Exception)
			{
				// 登録できなかった行が次の打刻で登録されないよう、出退勤記録テーブルに加えた行を取り消す
				if (dataCommon.dsTimeRecorder.Tables["T出退勤時刻"] != null)
				{
					// DataTable.RejectChanges reverts every pending change in the table, not only
					// the row added above.
					dataCommon.dsTimeRecorder.Tables["T出退勤時刻"].RejectChanges();
				}
				return RegisterTimeRecordStatus.Exception;
			}

			return RegisterTimeRecordStatus.Success;
		}

		// ポーリング開始
		public void FelicaPollingStart()
		{
			// コールバックパラメータを設定する
			CallbackParameters parameters = new CallbackParameters(
				(int)Handle,						// ウィンドウハンドル
				dataCommon.strCardFindMessage,		// カード発見を通知するメッセージ
				dataCommon.strCardLossMessage,		// カード喪失を通知するメッセージ 
				dataCommon.PollingInterval,			// ポーリング間隔（ミリ秒）
				dataCommon.PollingRetryCount);		// ポーリングリトライ回数
			// Card events arrive as window messages posted to this form's handle, which is why
			// card handling lives in WndProc rather than in an event handler.
			Access.SetCallbackParameters(parameters);

			// FeliCa のポーリングを開始する
			Polling poll = new Polling();
			// The system code bytes and time slot are fixed here; only the callback settings come
			// from dataCommon.
			poll.SystemCode[0] = 0xff;
			poll.SystemCode[1] = 0xff;
			poll.TimeSlot = 15;
			Access.StartPolling(poll);
		}

		// ポーリング停止
		public void FelicaPollingStop()
		{
			// Called before every dialog and from the Closed handler; on the success path
			// btnMenu_Click calls it without restarting polling.
			Access.StopPolling();
		}

		// 二重打刻を許可するかチェック（データベースを読めないときの例外は、二重打刻とせず呼び出し元で予期せぬエラーとして扱う）
		private bool CheckDoubleActionEnable(string strEmployeeCode, string strRecordingActionCode, string strShiftCode, DateTime dtTime)
		{
			// Returns true when the punch may be recorded, and false for a duplicate or an unknown
			// shift code.
			DataRow				dataRowShift = null;
			DBData				data;
			int					intBeginDay;
			DateTime			dtWorkDate;
			DBManager			db;
			DBSelectQuery		query;
			DateTime			dtRecorded;
			DateTime			dtRecordedWorkDate;

			// A "二重入力不可" value of 0 allows every punch without touching the database.
			data = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
			if (data.GetInteger("二重入力不可") == 0)
			{
				// 二重入力不可設定が「なし」なら、
				// 二重打刻を許可する
				return true;
			}

			// データセットテーブル「シフトマスタ」から
			// 指定シフトを再取得する
			dataRowShift = null;
			// On a match the loop breaks while data still wraps the matched shift row, and that is
			// where "当日開始日" and "当日開始時刻" are read below. Without a match, the null check returns
			// first.
			foreach (DataRow row in dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows)
			{
				data = new DBData(row);
				if (data.GetString("シフトコード").Equals(strShiftCode))
				{
					dataRowShift = row;
					break;
				}
			}

			// An empty "Tシフトマスタ" table also lands here, so with double-punch checking on, every
			// punch is then refused.
			if (dataRowShift == null)
			{
				// 指定シフトが見つからなかった場合は
				// 二重打刻を認めない
				return false;
			}

			// 当日開始日・当日開始時刻から打刻の勤務日を求める
			intBeginDay = data.GetInteger("当日開始日");
			// These two values come from the matched shift row, so each shift can define its own
			// work-day boundary.
			DateTime	dtBeginTime = data.GetDateTime("当日開始時刻");
			// The punch is shifted back by the day offset and the start time. Example: offset 0
			// and start 05:00; a punch at 03:30 becomes 22:30 of the previous calendar day, so it
			// counts toward the previous work day, while 06:00 becomes 01:00 of the same day.
			dtWorkDate = dtTime.AddDays(-intBeginDay).AddMinutes(-(dtBeginTime.Hour * 60 + dtBeginTime.Minute));

			// データベースにアクセスしてテーブルを再取得
			db = new DBManager(dataCommon.ConnectionString);
			// Clearing removes any local rows before the filtered reload, so the loop below sees
			// only database rows for this employee and action.
			dataCommon.dsTimeRecorder.Tables["T出退勤時刻"].Rows.Clear();
			query = new DBSelectQuery("T出退勤時刻");
			query.AddFrom("T出退勤時刻");
			query.AddWhereStr("社員番号 = **", strEmployeeCode);
			query.AddWhereStr("打刻種別コード = **", strRecordingActionCode);
			// The query does not filter on shift, so a punch with the same action under any shift
			// counts. Rows are fetched from the start of the calendar day before the punch.
			query.AddWhereDate("時刻 >= **", dtTime.AddDays(-1).ToString("yyyy/MM/dd"));
			db.GetDataSet(dataCommon.dsTimeRecorder, query);

			foreach (DataRow row in dataCommon.dsTimeRecorder.Tables["T出退勤時刻"].Rows)
			{
				data = new DBData(row);
				dtRecorded = data.GetDateTime("時刻");
				dtRecordedWorkDate = dtRecorded.AddDays(-intBeginDay).AddMinutes(-(dtBeginTime.Hour * 60 + dtBeginTime.Minute));
				// Only the calendar day of the shifted times is compared, so two punches in the
				// same work day match even when they fall on different calendar days.
				if (dtRecordedWorkDate.ToString("yyyyMMdd").Equals(dtWorkDate.ToString("yyyyMMdd")))
				{
					// 二重打刻
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// With ControlBox set to false the window also shows no close box.
		/// </summary>
		private void TimeRecorderForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// 画面上のクローズは禁止する
			e.Cancel = true;
		}

		/// <summary>
		/// The action click handlers pass fixed indexes 0 to 3, matching btnRecordingAction1 to 4
		/// and entries 0 to 3 of propRecordingActionButton.
		/// </summary>
		private void btnRecordingAction1_Click(object sender, System.EventArgs e)
		{
			SetRecordingAction(0);
		}

		private void btnRecordingAction2_Click(object sender, System.EventArgs e)
		{
			SetRecordingAction(1);
		}

		private void btnRecordingAction3_Click(object sender, System.EventArgs e)
		{
			SetRecordingAction(2);
		}

		private void btnRecordingAction4_Click(object sender, System.EventArgs e)
		{
			SetRecordingAction(3);
		}

		/// <summary>
		/// Shift buttons 1 to 5 map onto indexes 0 to 4 of btnShift and propShiftButton.
		/// </summary>
		private void btnShift1_Click(object sender, System.EventArgs e)
		{
			SetShift(0);
		}

		private void btnShift2_Click(object sender, System.EventArgs e)
		{
			SetShift(1);
		}

		private void btnShift3_Click(object sender, System.EventArgs e)
		{
			SetShift(2);
		}

		private void btnShift4_Click(object sender, System.EventArgs e)
		{
			SetShift(3);
		}

		private void btnShift5_Click(object sender, System.EventArgs e)
		{
			SetShift(4);
		}

		// 各ボタンにフォーカスが来たら打刻ボタンにフォーカスを移す
		private void btnRecordingAction1_Enter(object sender, System.EventArgs e)
		{
			// Every small button hands focus straight to the large button, so Enter or Space
			// presses the punch button rather than a selection button.
			btnRecordingAction.Focus();
		}

		private void btnRecordingAction2_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnRecordingAction3_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnRecordingAction4_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnMenu_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnShift1_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnShift2_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnShift3_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnShift4_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}

		private void btnShift5_Enter(object sender, System.EventArgs e)
		{
			btnRecordingAction.Focus();
		}
	}
}
