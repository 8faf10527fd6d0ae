/*
 * Covers the time recorder screen: what it shows on start, how the action and shift buttons set
 * the big punch button, and punching by choosing a name in the modal selection dialog. Tests read
 * results from the form's private controls and query the database copy directly. Some rename the
 * database file during the test to make reads fail.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SysaTec.Tests
{
	// ジョブ 1～3: 起動、記録内容とシフトの選択、氏名選択での打刻
	public class TimeRecorderTests
	{
		[Fact]
		public void StartShowsClockAndButtonsOfSettings()
		{
			Ui.Run(() =>
			{
				TimeRecorderForm form = TestApp.Start(TestDb.Create());
				DateTime now = DateTime.Now;
				Assert.StartsWith(now.Month + "/" + now.Day + "（", Ui.Text(form, "lblDate"));
				Assert.Equal(now.ToString("H:mm"), Ui.Text(form, "lblTime"));
				Assert.Equal(new[] { "出勤", "退出", "外出", "再入" }, new[] {
					Ui.Text(form, "btnRecordingAction1"), Ui.Text(form, "btnRecordingAction2"),
					Ui.Text(form, "btnRecordingAction3"), Ui.Text(form, "btnRecordingAction4") });
				Assert.True(Ui.Field<Button>(form, "btnRecordingAction3").Visible);
				// With the template's settings the shift button is hidden, but it still carries
				// the shift name.
				Assert.False(Ui.Field<Button>(form, "btnShift1").Visible);
				Assert.Equal("日勤", Ui.Text(form, "btnShift1"));
				Assert.Equal("出勤", Ui.Text(form, "btnRecordingAction"));
				// The big button takes the colour of the chosen action: light blue for 出勤 here,
				// pink for 退出 in the shift test.
				Assert.Equal(Color.LightBlue, Ui.Field<Button>(form, "btnRecordingAction").BackColor);
			});
		}

		[Fact]
		public void MissingDatabaseIsAMessageNotACrash()
		{
			Ui.Run(() =>
			{
				// Cleared so that tables loaded by an earlier test cannot hide the failed load.
				SysaTecData.GetInstance().dsTimeRecorder.Tables.Clear();
				Ui.Answer(DialogResult.OK);
				Assert.Null(Program.CreateTimeRecorderForm("/nonexistent/勤怠.mdb"));
				Assert.Equal(new[] { "データベース（/nonexistent/勤怠.mdb）を読み込めませんでした。" }, Ui.Messages);
			});
		}

		[Fact]
		public void ActionAndShiftButtonsSetTheBigButton()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				// With two shifts the big button shows shift/action, starting from the first shift
				// and the first action.
				TestDb.Exec(db, "UPDATE T設定マスタ SET シフト数 = 2;" +
					"INSERT INTO Tシフトマスタ VALUES ('2', '夜勤', '2000-12-31 21:00:00', '2000-12-31 06:00:00', -1, '2000-12-31 12:00:00');");
				TimeRecorderForm form = TestApp.Start(db);
				Assert.Equal("日勤/出勤", Ui.Text(form, "btnRecordingAction"));
				Ui.Click(form, "btnRecordingAction2");
				Ui.Click(form, "btnShift2");
				Assert.Equal("夜勤/退出", Ui.Text(form, "btnRecordingAction"));
				Assert.Equal(Color.Pink, Ui.Field<Button>(form, "btnRecordingAction").BackColor);
			});
		}

		// 氏名選択画面でグループ、氏名の順に選ぶ
		private static void SelectFirstEmployee(Form f)
		{
			// Clicks the first button on each page; the template plus AddEmployee gives one group
			// holding one employee.
			Ui.Click(f, "btnGroup1");
			Ui.Click(f, "btnEmployee1");
		}

		[Fact]
		public void PunchByNameIsStoredAndGreeted()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				TimeRecorderForm form = TestApp.Start(db);
				Ui.OnModal(SelectFirstEmployee);
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal("山田 太郎 さん、おはようございます。", Ui.Text(form, "lblMessage"));
				DataTable rows = TestDb.Query(db, "SELECT * FROM T出退勤時刻");
				Assert.Equal(1, rows.Rows.Count);
				Assert.Equal("001", rows.Rows[0]["社員番号"]);
				Assert.Equal("1", rows.Rows[0]["打刻種別コード"]);
				Assert.Equal("1", rows.Rows[0]["シフトコード"]);
				Assert.Equal(DBNull.Value, rows.Rows[0]["FelicaID"]);
				// The stored time is only checked to be within two minutes of now, and FelicaID
				// stays null because no card was used.
				Assert.True(Math.Abs((DateTime.Now - (DateTime)rows.Rows[0]["時刻"]).TotalMinutes) < 2);
			});
		}

		[Fact]
		public void NameSelectionPagesGroupsAndEmployees()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				// Six more groups make seven in all, and page 2 is expected to hold only the
				// seventh, which fills btnGroup1 and hides btnGroup2.
				for (int i = 2; i <= 7; i++)
				{
					TestDb.Exec(db, string.Format("INSERT INTO Tグループマスタ VALUES ('0{0}', 'グループ{0}')", i));
				}
				// Group 01 gets 18 employees besides 001, and 001 is expected first on that
				// group's second page.
				for (int i = 2; i <= 25; i++)
				{
					TestDb.Exec(db, string.Format("INSERT INTO T社員マスタ VALUES ('{0:000}', '社員{0:00}', 'シャイン{0:00}', NULL, '{1}', '1')", i, i <= 7 ? "0" + i : "01"));
				}
				TimeRecorderForm form = TestApp.Start(db);
				Ui.OnModal(f =>
				{
					Assert.False(Ui.Field<Button>(f, "btnGroupPrev").Enabled);
					Ui.Click(f, "btnGroupNext");
					Assert.Equal("2", Ui.Text(f, "lblGroupPageNo"));
					Assert.Equal("グループ7", Ui.Text(f, "btnGroup1"));
					Assert.False(Ui.Field<Button>(f, "btnGroup2").Visible);
					Ui.Click(f, "btnGroupPrev");
					Ui.Click(f, "btnGroup1");
					Ui.Click(f, "btnEmployeeNext");
					Assert.Equal("山田 太郎", Ui.Text(f, "btnEmployee1"));
					Ui.Click(f, "btnEmployee1");
				});
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal("山田 太郎 さん、おはようございます。", Ui.Text(form, "lblMessage"));
			});
		}

		[Fact]
		public void CancelOfNameSelectionStoresNothing()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				TimeRecorderForm form = TestApp.Start(db);
				Ui.OnModal(f => Ui.Click(f, "btnCancel"));
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal("", Ui.Text(form, "lblMessage"));
				Assert.Equal(0, TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows.Count);
				// データベースを読めなければ、メッセージを出してグループを並べない
				File.Move(db, db + ".bak");
				// Handlers are used in the order forms appear, so the error message box is
				// expected before the selection dialog.
				Ui.Answer(DialogResult.OK);
				Ui.OnModal(f => { Assert.False(Ui.Field<Button>(f, "btnGroup1").Visible); Ui.Click(f, "btnCancel"); });
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal(new[] { "社員データを取得できませんでした。" }, Ui.Messages);
			});
		}

		[Fact]
		public void SecondPunchOfTheSameDayIsRefusedWhenDoubleInputIsNotAllowed()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				// With this setting a second punch of the same action on the same day is refused.
				TestDb.Exec(db, "UPDATE T設定マスタ SET 二重入力不可 = 1");
				TimeRecorderForm form = TestApp.Start(db);
				Ui.OnModal(SelectFirstEmployee);
				Ui.Click(form, "btnRecordingAction");
				Ui.OnModal(SelectFirstEmployee);
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal("既に打刻されています。", Ui.Text(form, "lblMessage"));
				// 別の記録内容なら打刻できる
				Ui.Click(form, "btnRecordingAction2");
				Ui.OnModal(SelectFirstEmployee);
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal("山田 太郎 さん、おつかれさまでした。", Ui.Text(form, "lblMessage"));
				Assert.Equal(2, TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows.Count);
				// 確かめのときにデータベースを読めなければ、二重打刻ではなくエラー
				Ui.OnModal(f => { File.Move(db, db + ".bak"); SelectFirstEmployee(f); });
				Ui.Click(form, "btnRecordingAction");
				Assert.Equal("予期せぬエラーが発生しました。打刻は記録されません。", Ui.Text(form, "lblMessage"));
			});
		}
	}
}
