/*
 * Writes a chosen month's daily attendance records and error records to two CSV files in a chosen
 * folder. On output, the closing month and day come from the first settings row, and GetPeriod
 * turns them into a date range. File names are built from the folder and the month as yyyyMM, and
 * one overwrite prompt covers both files. The records are then aggregated, and each file is
 * rebuilt by WriteFile with a per-record delegate. The daily file is written first, and the error
 * file only if that succeeds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Elrorex.Common.DB;
using Elrorex.Common.FileIO;

namespace SysaTec
{
	/// <summary>
	/// 出力
	/// </summary>
	/// <remarks>
	/// <para>指定した月の日別出退勤記録とエラー記録をCSVファイルに出力するためのフォーム</para>
	/// </remarks>
	public class MonthlyOutputForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpMonth;
		private System.Windows.Forms.TextBox txtFolder;
		private System.Windows.Forms.Button btnFolder;
		private System.Windows.Forms.Button btnOutput;
		private System.Windows.Forms.Button btnClose;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 共通データ
		/// </summary>
		private SysaTecData dataCommon;

		/// <summary>
		/// 出力画面
		/// </summary>
		public MonthlyOutputForm()
		{
			InitializeComponent();
			// 共通データの参照
			dataCommon = SysaTecData.GetInstance();
			// 出力先の初期値はプログラムのフォルダ
			txtFolder.Text = Application.StartupPath;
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
			this.label2 = new System.Windows.Forms.Label();
			this.dtpMonth = new System.Windows.Forms.DateTimePicker();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.btnFolder = new System.Windows.Forms.Button();
			this.btnOutput = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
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
			this.label1.Text = "年　　月";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Teal;
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(16, 52);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "出 力 先";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dtpMonth
			// 
			this.dtpMonth.CustomFormat = "yyyy年MM月";
			this.dtpMonth.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.dtpMonth.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpMonth.Location = new System.Drawing.Point(120, 16);
			this.dtpMonth.Name = "dtpMonth";
			this.dtpMonth.ShowUpDown = true;
			this.dtpMonth.Size = new System.Drawing.Size(100, 20);
			this.dtpMonth.TabIndex = 1;
			// 
			// txtFolder
			// 
			this.txtFolder.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtFolder.Location = new System.Drawing.Point(120, 52);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.Size = new System.Drawing.Size(200, 20);
			this.txtFolder.TabIndex = 3;
			this.txtFolder.Text = "";
			// 
			// btnFolder
			// 
			this.btnFolder.Location = new System.Drawing.Point(324, 51);
			this.btnFolder.Name = "btnFolder";
			this.btnFolder.Size = new System.Drawing.Size(56, 22);
			this.btnFolder.TabIndex = 4;
			this.btnFolder.Text = "参照";
			this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
			// 
			// btnOutput
			// 
			this.btnOutput.Location = new System.Drawing.Point(224, 96);
			this.btnOutput.Name = "btnOutput";
			this.btnOutput.TabIndex = 5;
			this.btnOutput.Text = "出力";
			this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(304, 96);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "閉じる";
			// 
			// MonthlyOutputForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(396, 136);
			this.ControlBox = false;
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnOutput);
			this.Controls.Add(this.btnFolder);
			this.Controls.Add(this.txtFolder);
			this.Controls.Add(this.dtpMonth);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MonthlyOutputForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "出力";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 締月・締日から、指定した年月の出力期間を求める
		/// </summary>
		/// <param name="intYear">年</param>
		/// <param name="intMonth">月</param>
		/// <param name="intCloseMonth">締月（0:当月、1:翌月）</param>
		/// <param name="intCloseDay">締日（99:末）</param>
		/// <param name="dtBegin">期間の開始日（前の期間の締日の翌日）</param>
		/// <param name="dtEnd">期間の終了日（締日）</param>
		public static void GetPeriod(int intYear, int intMonth, int intCloseMonth, int intCloseDay, out DateTime dtBegin, out DateTime dtEnd)
		{
			// Example: month 3 with closing month 1 and closing day 20 makes dtMonth the 1st of
			// month 4. The end is then the 20th of month 4, and the begin is the 21st of month 3.
			// Closing month 0 with day 99 gives exactly the calendar month.
			DateTime dtMonth = new DateTime(intYear, intMonth, 1).AddMonths(intCloseMonth);
			dtEnd = GetCloseDate(dtMonth, intCloseDay);
			dtBegin = GetCloseDate(dtMonth.AddMonths(-1), intCloseDay).AddDays(1);
		}

		/// <summary>
		/// 指定した月（1日）の締日を求める
		/// </summary>
		private static DateTime GetCloseDate(DateTime dtMonth, int intCloseDay)
		{
			if (intCloseDay == 99)
			{
				// 末日
				return dtMonth.AddMonths(1).AddDays(-1);
			}
			// Day N is N-1 days after the 1st. A day past the month's length runs into the next
			// month; for example, day 31 on a 30-day month gives the 1st of the following month.
			return dtMonth.AddDays(intCloseDay - 1);
		}

		/// <summary>
		/// 参照ボタンクリック
		/// </summary>
		private void btnFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.SelectedPath = txtFolder.Text;
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				txtFolder.Text = dialog.SelectedPath;
			}
			dialog.Dispose();
		}

		/// <summary>
		/// 出力ボタンクリック
		/// </summary>
		private void btnOutput_Click(object sender, System.EventArgs e)
		{
			// 出力期間
			DBData data = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
			DateTime dtBegin;
			DateTime dtEnd;
			GetPeriod(dtpMonth.Value.Year, dtpMonth.Value.Month, data.GetInteger("締月"), data.GetInteger("締日"), out dtBegin, out dtEnd);

			// 出力ファイル
			string strMonth = dtpMonth.Value.ToString("yyyyMM");
			string strDailyFile = Path.Combine(txtFolder.Text, "日別出退勤記録" + strMonth + ".csv");
			string strErrorFile = Path.Combine(txtFolder.Text, "エラー記録" + strMonth + ".csv");
			DailyTimeRecordTextOutput outputDaily = new DailyTimeRecordTextOutput(strDailyFile);
			ErrorRecordTextOutput outputError = new ErrorRecordTextOutput(strErrorFile);
			// The prompt is asked once for both files. Declining stops before any aggregation or
			// deletion.
			if ((outputDaily.Exists() || outputError.Exists())
				&& MessageBox.Show(this, "ファイルが既に存在します。上書きしますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// 打刻データを集計する（失敗した場合は集計側がメッセージを表示する）
			DailyTimeRecordData recordData = new DailyTimeRecordData();
			if (!recordData.GetData(dtBegin, dtEnd))
			{
				return;
			}

			// 日別出退勤記録は社員ごとの最初の行にだけ社員情報を出力する
			string strEmployeeCode = null;
			// && short-circuits, so a failure on the daily file leaves the error file unwritten.
			bool blnResult = WriteFile(outputDaily, recordData.aryOutputDailyTimeRecord, delegate(object record)
				{
					OutputDailyTimeRecord dailyRecord = (OutputDailyTimeRecord)record;
					bool blnFirstRec = dailyRecord.strEmployeeCode != strEmployeeCode;
					strEmployeeCode = dailyRecord.strEmployeeCode;
					return outputDaily.Write(dailyRecord, blnFirstRec);
				})
				&& WriteFile(outputError, recordData.aryOutputErrorRecord, delegate(object record)
				{
					return outputError.Write((OutputErrorRecord)record);
				});
			if (!blnResult)
			{
				MessageBox.Show(this, "ファイルの出力に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			MessageBox.Show(this, "出力しました。\n" + strDailyFile + "\n" + strErrorFile, "確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// ファイルを作成し直して、記録を1件ずつ書き出す
		/// </summary>
		private static bool WriteFile(FileOutput output, ArrayList aryRecord, Predicate<object> write)
		{
			// An existing file is deleted and recreated, so output never appends. An empty record
			// list still produces an empty file.
			if (output.Exists() && output.Delete() != FileOutput.FileOutputStatus.Success)
			{
				return false;
			}
			if (output.Create() != FileOutput.FileOutputStatus.Success)
			{
				return false;
			}
			bool blnResult = true;
			foreach (object record in aryRecord)
			{
				// Writing stops at the first record whose write delegate returns false.
				if (!write(record))
				{
					blnResult = false;
					break;
				}
			}
			// Close is evaluated before blnResult, so the file is closed even after a failed
			// write; the result is true only when every write and the close succeed.
			return output.Close() == FileOutput.FileOutputStatus.Success && blnResult;
		}
	}
}
