/*
 * Checks the monthly output in four ways: the closing-period calculation, how DailyTimeRecordData
 * assigns punches to days and error records, the byte size of a written line, and a full output
 * run started from the menu. Database tests seed rows with raw SQL before TestApp.Start loads the
 * data. They then call GetData directly or press buttons on the modal output dialog.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SysaTec.Tests
{
	// ジョブ 13: 月次出力（日別出退勤記録とエラー記録）
	public class OutputTests
	{
		/// <summary>
		/// Each row gives the closing month offset, closing day, year, month and expected first and
		/// last days. With offset 0 and day 25, November 2026 runs 10/26–11/25, and day 99 acts as
		/// month end, giving 11/01–11/30. Offset 1 shifts the period a month later: day 5 gives
		/// 11/06–12/05, and day 99 for December 2026 covers all of January 2027.
		/// </summary>
		[Theory]
		[InlineData(0, 25, 2026, 11, "2026/10/26", "2026/11/25")]
		[InlineData(0, 99, 2026, 11, "2026/11/01", "2026/11/30")]
		[InlineData(1, 5, 2026, 11, "2026/11/06", "2026/12/05")]
		[InlineData(1, 99, 2026, 12, "2027/01/01", "2027/01/31")]
		public void PeriodEndsOnTheClosingDay(int closeMonth, int closeDay, int year, int month, string begin, string end)
		{
			DateTime dtBegin;
			DateTime dtEnd;
			MonthlyOutputForm.GetPeriod(year, month, closeMonth, closeDay, out dtBegin, out dtEnd);
			Assert.Equal(begin + "-" + end, dtBegin.ToString("yyyy/MM/dd") + "-" + dtEnd.ToString("yyyy/MM/dd"));
		}

		[Fact]
		public void PunchAfterTheDayChangeOfAPreviousDayShiftCountsForTheNextDay()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				// The shift's day starts at 18:00 on the previous day. That puts the 11/2 21:00
				// clock-in and the 11/3 06:00 leave in the day of 11/3. The 11/3 17:00 clock-in is
				// a second arrival in that same day, so it appears only in the notes.
				TestDb.Exec(db, "UPDATE Tシフトマスタ SET 当日開始日 = -1, 当日開始時刻 = '2000-12-31 18:00:00';" +
					"INSERT INTO T出退勤時刻 (社員番号, 打刻種別コード, シフトコード, 時刻) VALUES " +
					"('001', '1', '1', '2026-11-02 21:00:00'), ('001', '2', '1', '2026-11-03 06:00:00'), ('001', '1', '1', '2026-11-03 17:00:00')");
				TestApp.Start(db);
				DailyTimeRecordData data = new DailyTimeRecordData();
				Assert.True(data.GetData(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30)));
				// Index 2 is the third day from the period start of 11/1, which is 11/3.
				OutputDailyTimeRecord day = (OutputDailyTimeRecord)data.aryOutputDailyTimeRecord[2];
				Assert.Equal(new DateTime(2026, 11, 3), day.dtDate);
				Assert.Equal(new DateTime(2026, 11, 2, 21, 0, 0), day.dtRecordingAction1);
				Assert.Equal(new DateTime(2026, 11, 3, 6, 0, 0), day.dtRecordingAction2);
				Assert.Equal("[出]11/3 17:00", day.strNotes.ToString().Trim());
			});
		}

		[Fact]
		public void ErrorRecordsBeginAtTheStartOfTheEarliestShift()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				// Both punches carry card IDs with no employee. Night shift 2 starts its day at
				// 20:00 on the previous day, so the period from 10/26 reaches back to 10/25 20:00.
				// The 21:00 punch is kept as the single error record, and the 12:00 punch falls
				// outside.
				TestDb.Exec(db, "INSERT INTO Tシフトマスタ VALUES ('2', '夜勤', '2000-12-31 21:00:00', '2000-12-31 06:00:00', -1, '2000-12-31 20:00:00');" +
					"INSERT INTO T出退勤時刻 (FelicaID, 社員番号, 打刻種別コード, シフトコード, 時刻) VALUES " +
					"('ffff000000000001', NULL, '1', '1', '2026-10-25 12:00:00'), ('ffff000000000002', NULL, '1', '2', '2026-10-25 21:00:00')");
				TestApp.Start(db);
				DailyTimeRecordData data = new DailyTimeRecordData();
				Assert.True(data.GetData(new DateTime(2026, 10, 26), new DateTime(2026, 11, 25)));
				Assert.Equal(new DateTime(2026, 10, 25, 21, 0, 0), ((OutputErrorRecord)Assert.Single(data.aryOutputErrorRecord)).dtTime);
			});
		}

		[Fact]
		public void LongLineIsCutToTheRecordSize()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
			OutputDailyTimeRecord record = new OutputDailyTimeRecord("001", new DateTime(2026, 11, 2));
			// 200 double-byte characters take 400 bytes in Shift_JIS, far past the record size, so
			// Write has to cut the line.
			record.strNotes.Append(new string('備', 200));
			DailyTimeRecordTextOutput output = new DailyTimeRecordTextOutput(file);
			Assert.Equal(Elrorex.Common.FileIO.FileOutput.FileOutputStatus.Success, output.Create());
			Assert.True(output.Write(record, false));
			output.Close();
			byte[] line = File.ReadAllBytes(file);
			File.Delete(file);
			// One record cut to 256 bytes, followed by CR LF, gives 258 bytes in all.
			Assert.Equal(258, line.Length);
			Assert.StartsWith(",,,,,2026/11/02,,,,,,備備", Encoding.GetEncoding("shift-jis").GetString(line));
			Assert.Equal(new byte[] { 13, 10 }, new[] { line[256], line[257] });
		}

		[Fact]
		public void MonthlyOutputWritesDailyAndErrorRecords()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				// Closing day 25 makes November's period 10/26–11/25. The 11/26 punch and the 12/1
				// unknown-card punch fall outside it, leaving the 11/10 unknown card as the only
				// error record. The 11/3 04:30 clock-in is expected in the notes of 11/2.
				TestDb.Exec(db, "UPDATE T設定マスタ SET 締日 = 25;" +
					"INSERT INTO T社員マスタ VALUES ('002', '鈴木 一郎', 'スズキ イチロウ', NULL, '01', '1');" +
					"INSERT INTO T出退勤時刻 (FelicaID, 社員番号, 打刻種別コード, シフトコード, 時刻) VALUES " +
					"(NULL, '001', '1', '1', '2026-11-02 08:55:00'), (NULL, '001', '3', '1', '2026-11-02 12:00:00')," +
					"(NULL, '001', '4', '1', '2026-11-02 13:00:00'), ('0123456789abcdef', '001', '2', '1', '2026-11-02 18:05:00')," +
					"(NULL, '001', '1', '1', '2026-11-03 04:30:00'), (NULL, '001', '1', '1', '2026-11-26 09:00:00')," +
					"(NULL, '002', '1', '1', '2026-10-26 09:00:00')," +
					"('ffff000000000001', NULL, '1', '1', '2026-11-10 09:00:00'), ('ffff000000000002', NULL, '2', '1', '2026-12-01 09:00:00')");
				string folder = Path.GetDirectoryName(db);
				MainMenuForm menu = MenuTests.OpenMenu(TestApp.Start(db));
				// The first click writes both files and its completion message is answered with
				// OK. The second click finds the files present, and answering No to the overwrite
				// question leaves them unchanged.
				Ui.OnModal(f =>
				{
					Ui.Field<DateTimePicker>(f, "dtpMonth").Value = new DateTime(2026, 11, 1);
					Ui.Field<TextBox>(f, "txtFolder").Text = folder;
					Ui.Answer(DialogResult.OK);
					Ui.Click(f, "btnOutput");
					// 既にあるファイルは確認してから上書きする
					Ui.Answer(DialogResult.No);
					Ui.Click(f, "btnOutput");
					Ui.Click(f, "btnClose");
				});
				Ui.Click(menu, "btnOutput");
				string dailyFile = Path.Combine(folder, "日別出退勤記録202611.csv");
				string errorFile = Path.Combine(folder, "エラー記録202611.csv");
				Assert.Equal(new[] { "出力しました。\n" + dailyFile + "\n" + errorFile, "ファイルが既に存在します。上書きしますか？" }, Ui.Messages);

				string[] daily = File.ReadAllText(dailyFile, Encoding.GetEncoding("shift-jis")).Split(new[] { "\r\n" }, StringSplitOptions.None);
				// The period has 31 days for each of two employees, giving 62 lines, plus the
				// empty string after the final CR LF.
				Assert.Equal(62 + 1, daily.Length);
				// Only the first line of each employee carries the '*' mark, group and name; later
				// days leave those columns empty.
				Assert.Equal("*,01,営業,001,山田 太郎,2026/10/26,,,,,,", daily[0]);
				Assert.Equal(",,,,,2026/11/02,日勤,08:55,12:00,13:00,18:05,[出]11/3 4:30", daily[7]);
				Assert.Equal(",,,,,2026/11/25,,,,,,", daily[30]);
				Assert.Equal("*,01,営業,002,鈴木 一郎,2026/10/26,日勤,09:00,,,,", daily[31]);
				Assert.Equal("", daily[62]);
				Assert.Equal("ffff000000000001,2026/11/10 09:00,出勤,登録なし\r\n",
					File.ReadAllText(errorFile, Encoding.GetEncoding("shift-jis")));
			});
		}
	}
}
