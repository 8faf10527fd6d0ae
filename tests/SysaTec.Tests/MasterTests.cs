/*
 * Exercises the master maintenance screens through the UI. Each test builds a database, opens the
 * master form from the menu on a chosen tab, edits controls found by field name, queues answers
 * for the message boxes, then checks the database, the recorded messages and the time recorder
 * after returning. Tabs 0 to 4 hold the employee, group, shift, setting and password controls. The
 * input-check tests loop over cases, each breaking one field of an otherwise valid entry.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SysaTec.Tests
{
	// ジョブ 7～12: マスタメンテ（社員、グループ、シフト、設定、パスワード、閉じる）
	public class MasterTests
	{
		// タイムレコーダからメニューを経てマスタメンテを開き、tab のタブを選ぶ
		private static MasterMaintenanceForm OpenMaster(TimeRecorderForm form, int tab)
		{
			Ui.Click(MenuTests.OpenMenu(form), "btnMasterMaintenance");
			MasterMaintenanceForm master = Ui.Find<MasterMaintenanceForm>();
			Ui.Field<TabControl>(master, "tabControl").SelectedIndex = tab;
			// DoEvents lets the messages raised by the tab change be processed before the test
			// touches the control.
			Application.DoEvents();
			return master;
		}

		// マスタメンテを閉じ、メニューの 戻る でタイムレコーダに戻る
		private static void Return(MasterMaintenanceForm master)
		{
			Ui.Click(master, "btnClose");
			Ui.Click(Ui.Find<MainMenuForm>(), "btnReturn");
		}

		private static void Type(object owner, string name, string text)
		{
			Ui.Field<Control>(owner, name).Text = text;
		}

		// 「登録しますか？」に はい と答え（続くメッセージには then で答え）て 登録 を押す
		private static void Save(object ctrl, params DialogResult[] then)
		{
			// Answers are queued before the click because the boxes open inside the click and
			// block until answered.
			Ui.Answer(DialogResult.Yes);
			foreach (DialogResult answer in then) Ui.Answer(answer);
			Ui.Click(ctrl, "btnUpdate");
		}

		private static void FillEmployee(EmployeeMasterCtrl ctrl, string code)
		{
			Ui.Click(ctrl, "btnNew");
			Type(ctrl, "txtEmployeeCode", code);
			Type(ctrl, "txtName", "佐藤 花子");
			Type(ctrl, "txtNameKana", "サトウ ハナコ");
			Ui.Field<ComboBox>(ctrl, "cmbGroup").SelectedIndex = 0;
			// Index 0 of cmbHoldType is stored as 在職区分 '1' and index 1 as '2', as the asserts
			// below show.
			Ui.Field<ComboBox>(ctrl, "cmbHoldType").SelectedIndex = 0;
		}

		[Fact]
		public void EmployeeIsAddedFoundUpdatedAndDeletedOnlyWithoutPunches()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				EmployeeMasterCtrl ctrl = OpenMaster(TestApp.Start(db), 0).employeeMasterCtrl;
				FillEmployee(ctrl, "A01");
				Save(ctrl);
				Assert.Equal("佐藤 花子,サトウ ハナコ,01,1", string.Join(",",
					TestDb.Query(db, "SELECT 氏名, フリガナ, グループコード, 在職区分 FROM T社員マスタ WHERE 社員番号 = 'A01'").Rows[0].ItemArray));

				// 検索画面で選ぶ
				Ui.OnModal(f => { Ui.Field<ListView>(f, "lvwEmployee").Items[1].Selected = true; Ui.Click(f, "btnOK"); });
				// The modal handler is set before the click that opens the search screen. Items[1]
				// is A01, the second of the two employees, as the asserts after it require.
				Ui.Click(ctrl, "btnFind");
				Assert.Equal("A01", Ui.Text(ctrl, "txtEmployeeCode"));
				Assert.Equal("佐藤 花子", Ui.Text(ctrl, "txtName"));
				Assert.Equal("更新", Ui.Text(ctrl, "lblMode"));
				Type(ctrl, "txtName", "佐藤 華子");
				Ui.Field<ComboBox>(ctrl, "cmbHoldType").SelectedIndex = 1;
				Save(ctrl);
				Assert.Equal("佐藤 華子,2", string.Join(",",
					TestDb.Query(db, "SELECT 氏名, 在職区分 FROM T社員マスタ WHERE 社員番号 = 'A01'").Rows[0].ItemArray));

				// 社員番号と Enter で呼び出し、打刻があるうちは削除できない
				TestDb.Exec(db, "INSERT INTO T出退勤時刻 (社員番号, 打刻種別コード, シフトコード, 時刻) VALUES ('A01', '1', '1', '2026-11-02 08:00:00')");
				Type(ctrl, "txtEmployeeCode", "A01");
				Ui.Enter(ctrl, "txtEmployeeCode");
				// Yes answers the delete prompt and OK answers the refusal that follows.
				Ui.Answer(DialogResult.Yes);
				Ui.Answer(DialogResult.OK);
				Ui.Click(ctrl, "btnDelete");
				Assert.Equal("この社員の打刻データが存在します。削除することはできません。", Ui.Messages[Ui.Messages.Count - 1]);
				TestDb.Exec(db, "DELETE FROM T出退勤時刻");
				// Once the punches are gone no refusal follows, so one Yes is enough. The empty
				// lblMode afterwards shows the form has left update mode.
				Ui.Answer(DialogResult.Yes);
				Ui.Click(ctrl, "btnDelete");
				Assert.Equal(0, TestDb.Query(db, "SELECT * FROM T社員マスタ WHERE 社員番号 = 'A01'").Rows.Count);
				Assert.Equal("", Ui.Text(ctrl, "lblMode"));
			});
		}

		[Fact]
		public void EveryEmployeeInputCheckShowsItsMessage()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				EmployeeMasterCtrl ctrl = OpenMaster(TestApp.Start(db), 0).employeeMasterCtrl;
				// A123456789B has 11 characters against a limit of 10, the name has 11 full-width
				// characters against 10, and 21 サ exceed 20. 0123456789abcdef is already the card
				// of employee 001, and 001 is its code.
				var cases = new Tuple<Action, string>[] {
					Tuple.Create((Action)(() => Type(ctrl, "txtEmployeeCode", " ")), "社員番号を入力して下さい。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtEmployeeCode", "A-1")), "社員番号に使用できる文字は半角英数字のみです。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtEmployeeCode", "A123456789B")), "社員番号は半角10文字までです。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtName", "")), "氏名を入力して下さい。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtName", "佐藤/花子")), "氏名に : \\ / ? * [ ] の文字は使用できません。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtName", "佐藤佐藤佐藤佐藤佐藤佐")), "氏名は全角10文字（半角20文字）までです。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtNameKana", "")), "フリガナを入力して下さい。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtNameKana", new string('サ', 21))), "フリガナは全角20文字（半角40文字）までです。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtFelicaID", "0123456789abcdef")), "このFeliCaは既に使用されています。このFeliCaを使用するには既に使用しているFeliCaを無効にしてから登録して下さい。"),
					Tuple.Create((Action)(() => Ui.Field<ComboBox>(ctrl, "cmbGroup").SelectedIndex = -1), "グループを選択して下さい。"),
					Tuple.Create((Action)(() => Ui.Field<ComboBox>(ctrl, "cmbHoldType").SelectedIndex = -1), "在職区分を選択して下さい。"),
					Tuple.Create((Action)(() => Type(ctrl, "txtEmployeeCode", "001")), "この社員番号は既に使用されています。"),
				};
				foreach (var c in cases)
				{
					FillEmployee(ctrl, "A01");
					c.Item1();
					// OK answers the error box. The Yes and Cancel below reset the form so the
					// next case starts clean.
					Save(ctrl, DialogResult.OK);
					Assert.Equal(c.Item2, Ui.Messages[Ui.Messages.Count - 1]);
					Ui.Answer(DialogResult.Yes);
					Ui.Click(ctrl, "btnCancel");
				}
				// Only employee 001 remains, so none of the twelve cases saved A01.
				Assert.Equal(1, TestDb.Query(db, "SELECT * FROM T社員マスタ").Rows.Count);
			});
		}

		[Fact]
		public void CardIsReadIntoTheEmployeeAndThenPunchesForIt()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				string cards = Path.ChangeExtension(db, "txt");
				TimeRecorderForm form = TestApp.Start(db, cards);
				MasterMaintenanceForm master = OpenMaster(form, 0);
				EmployeeMasterCtrl ctrl = master.employeeMasterCtrl;
				Type(ctrl, "txtEmployeeCode", "001");
				Ui.Enter(ctrl, "txtEmployeeCode");
				// The read starts before the ID is written to the card file, and the pump then
				// waits until the ID shows in txtFelicaID.
				Ui.Click(ctrl, "btnFelicaRead");
				File.WriteAllText(cards, "00112233445566ff\n");
				Ui.Pump(() => Ui.Text(ctrl, "txtFelicaID") != "");
				Assert.Equal("00112233445566ff", Ui.Text(ctrl, "txtFelicaID"));
				Save(ctrl);
				Assert.Equal("00112233445566ff", TestDb.Query(db, "SELECT FelicaID FROM T社員マスタ").Rows[0][0]);

				// The file is emptied before returning, so writing it again counts as a fresh
				// touch at the time recorder.
				File.WriteAllText(cards, "");
				Return(master);
				File.WriteAllText(cards, "00112233445566ff\n");
				Ui.Pump(() => Ui.Text(form, "lblMessage") != "");
				// The card now punches 001, whose name is 山田 太郎.
				Assert.Equal("山田 太郎 さん、おはようございます。", Ui.Text(form, "lblMessage"));

				// 消去して登録すれば、データベースからもカードが外れる
				ctrl = OpenMaster(form, 0).employeeMasterCtrl;
				Type(ctrl, "txtEmployeeCode", "001");
				Ui.Enter(ctrl, "txtEmployeeCode");
				Ui.Click(ctrl, "btnFelicaDelete");
				Save(ctrl);
				// The removal reaches the database only through the save, which leaves FelicaID
				// NULL.
				Assert.Equal(DBNull.Value, TestDb.Query(db, "SELECT FelicaID FROM T社員マスタ").Rows[0][0]);
			});
		}

		[Fact]
		public void GroupIsAddedToTheListsAndDeletedOnlyWithoutMembers()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				TimeRecorderForm form = TestApp.Start(db);
				MasterMaintenanceForm master = OpenMaster(form, 1);
				GroupMasterCtrl ctrl = master.groupMasterCtrl;
				Ui.Click(ctrl, "btnNew");
				Type(ctrl, "txtGroupCode", "02");
				Type(ctrl, "txtGroupName", "製造");
				Save(ctrl);
				Assert.Equal("製造", TestDb.Query(db, "SELECT グループ名称 FROM Tグループマスタ WHERE グループコード = '02'").Rows[0][0]);
				// The employee control's group list gains the new group right after the save,
				// without reopening the master form.
				Assert.Contains("02：製造", Ui.Field<ComboBox>(master.employeeMasterCtrl, "cmbGroup").Items.Cast<object>());

				// 所属する社員がいるうちは削除できない
				TestDb.Exec(db, "INSERT INTO T社員マスタ VALUES ('002', '鈴木 一郎', 'スズキ イチロウ', NULL, '02', '1')");
				Type(ctrl, "txtGroupCode", "02");
				Ui.Enter(ctrl, "txtGroupCode");
				Ui.Answer(DialogResult.Yes);
				Ui.Answer(DialogResult.OK);
				Ui.Click(ctrl, "btnDelete");
				Assert.Equal("このグループに所属する社員が存在します。削除することはできません。", Ui.Messages[Ui.Messages.Count - 1]);

				// 氏名選択に出る
				Return(master);
				// The name-selection screen opened by btnRecordingAction shows the new group on
				// btnGroup2 and is then cancelled.
				Ui.OnModal(f => { Assert.Equal("製造", Ui.Text(f, "btnGroup2")); Ui.Click(f, "btnCancel"); });
				Ui.Click(form, "btnRecordingAction");

				TestDb.Exec(db, "DELETE FROM T社員マスタ WHERE 社員番号 = '002'");
				ctrl = OpenMaster(form, 1).groupMasterCtrl;
				Type(ctrl, "txtGroupCode", "02");
				Ui.Enter(ctrl, "txtGroupCode");
				Ui.Answer(DialogResult.Yes);
				Ui.Click(ctrl, "btnDelete");
				Assert.Equal(0, TestDb.Query(db, "SELECT * FROM Tグループマスタ WHERE グループコード = '02'").Rows.Count);
			});
		}

		[Fact]
		public void GroupChecksRefuseBadInput()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				GroupMasterCtrl ctrl = OpenMaster(TestApp.Start(db), 1).groupMasterCtrl;
				// ０２ is made of full-width digits and is refused. A name of one space counts as
				// empty. 01 is the group already present, and the final count finds only that row.
				var cases = new[] {
					Tuple.Create("", "製造", "グループコードを入力して下さい。"),
					Tuple.Create("０２", "製造", "グループコードに使用できる文字は半角英数字のみです。"),
					Tuple.Create("02", " ", "グループ名称を入力して下さい。"),
					Tuple.Create("01", "製造", "このグループコードは既に使用されています。"),
				};
				foreach (var c in cases)
				{
					Ui.Click(ctrl, "btnNew");
					Type(ctrl, "txtGroupCode", c.Item1);
					Type(ctrl, "txtGroupName", c.Item2);
					Save(ctrl, DialogResult.OK);
					Assert.Equal(c.Item3, Ui.Messages[Ui.Messages.Count - 1]);
					Ui.Answer(DialogResult.Yes);
					Ui.Click(ctrl, "btnCancel");
				}
				Assert.Equal(1, TestDb.Query(db, "SELECT * FROM Tグループマスタ").Rows.Count);
			});
		}

		[Fact]
		public void ShiftsAreSavedAndTheTimeRecorderFollows()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TimeRecorderForm form = TestApp.Start(db);
				MasterMaintenanceForm master = OpenMaster(form, 2);
				ShiftMasterCtrl ctrl = master.shiftMasterCtrl;
				// Index 1 of cmbShiftNum is saved as シフト数 2, and index 1 of cmbBeginDay2 as 当日開始日
				// 0.
				Ui.Field<ComboBox>(ctrl, "cmbShiftNum").SelectedIndex = 1;
				Ui.Field<ComboBox>(ctrl, "cmbBeginDay2").SelectedIndex = 1;
				Ui.Field<DateTimePicker>(ctrl, "dtpBeginWork2").Value = new DateTime(2000, 12, 31, 13, 0, 0);
				Ui.Field<DateTimePicker>(ctrl, "dtpEndWork2").Value = new DateTime(2000, 12, 31, 22, 0, 0);
				Ui.Field<DateTimePicker>(ctrl, "dtpBeginDay2").Value = new DateTime(2000, 12, 31, 5, 0, 0);
				Save(ctrl, DialogResult.OK);
				// Messages[0] is the confirmation prompt and Messages[1] the error, because shift
				// 2 has no name yet.
				Assert.Equal("シフト名(2)を入力して下さい。", Ui.Messages[1]);
				Type(ctrl, "txtShiftName2", "遅番");
				Save(ctrl);
				Assert.Equal("2", TestDb.Query(db, "SELECT シフト数 FROM T設定マスタ").Rows[0][0].ToString());
				Assert.Equal("遅番,0", string.Join(",", TestDb.Query(db, "SELECT シフト名称, 当日開始日 FROM Tシフトマスタ WHERE シフトコード = '2'").Rows[0].ItemArray));
				Return(master);
				Assert.Equal("遅番", Ui.Text(form, "btnShift2"));
				Assert.True(Ui.Field<Button>(form, "btnShift2").Visible);
			});
		}

		[Fact]
		public void SettingsAreSavedAndTheTimeRecorderFollows()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TimeRecorderForm form = TestApp.Start(db);
				MasterMaintenanceForm master = OpenMaster(form, 3);
				AppMasterCtrl ctrl = master.appMasterCtrl;
				Ui.Field<ComboBox>(ctrl, "cmbCloseMonth").SelectedIndex = 1;
				// Changing a single combo already sets AppMasterChanged, and the save below clears
				// it.
				Assert.True(master.AppMasterChanged);
				Ui.Field<ComboBox>(ctrl, "cmbCloseDay").SelectedIndex = 4;
				Ui.Field<CheckBox>(ctrl, "chkDoubleActionNotAllowed").Checked = true;
				Ui.Field<CheckBox>(ctrl, "chkGaishutsuNotUsed").Checked = true;
				Save(ctrl);
				Assert.False(master.AppMasterChanged);
				// Combo indexes 1 and 4 come back as 締月 1 and 締日 25.
				Assert.Equal("1,25,1,1,1", string.Join(",", TestDb.Query(db,
					"SELECT 締月, 締日, 未登録使用不可, 二重入力不可, 外出再入使用不可 FROM T設定マスタ").Rows[0].ItemArray));
				Return(master);
				// Of recording buttons 2 to 4, only button 2 stays visible with these settings.
				Assert.True(Ui.Field<Button>(form, "btnRecordingAction2").Visible);
				Assert.False(Ui.Field<Button>(form, "btnRecordingAction3").Visible);
				Assert.False(Ui.Field<Button>(form, "btnRecordingAction4").Visible);
			});
		}

		[Fact]
		public void PasswordIsChangedOnlyWithTheCurrentOneAndAMatchingConfirmation()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TimeRecorderForm form = TestApp.Start(db);
				MasterMaintenanceForm master = OpenMaster(form, 4);
				PasswordChangeCtrl ctrl = master.passwordChangeCtrl;
				// The stored password starts as 0000. The first case fails the current-password
				// check and the second fails the confirmation check.
				foreach (var c in new[] { Tuple.Create("1111", "2468", "2468"), Tuple.Create("0000", "2468", "2469") })
				{
					Type(ctrl, "txtOldPassword", c.Item1);
					Type(ctrl, "txtNewPassword", c.Item2);
					Type(ctrl, "txtConfirmPassword", c.Item3);
					Save(ctrl, DialogResult.OK);
				}
				// Neither failure saves anything. Each case adds exactly a prompt and an error to
				// the list.
				Assert.Equal(new[] { "登録しますか？", "現在のパスワードが違います。", "登録しますか？", "新しいパスワードと確認のパスワードが違います。" }, Ui.Messages);
				// txtNewPassword still holds 2468 because a failed check clears nothing, so only
				// two boxes are retyped.
				Type(ctrl, "txtOldPassword", "0000");
				Type(ctrl, "txtConfirmPassword", "2468");
				Save(ctrl);
				Assert.Equal("2468", TestDb.Query(db, "SELECT パスワード FROM T設定マスタ").Rows[0][0]);

				Return(master);
				// The menu now opens with 2468, so the password dialog reads the new value.
				Assert.NotNull(MenuTests.OpenMenu(form, "2468"));
			});
		}

		[Fact]
		public void ClosingAsksBeforeDroppingUnsavedChanges()
		{
			Ui.Run(() =>
			{
				TimeRecorderForm form = TestApp.Start(TestDb.Create());
				MasterMaintenanceForm master = OpenMaster(form, 0);
				// 開いただけのタブは変更ありにならない
				for (int tab = 4; tab >= 1; tab--)
				{
					// Each tab is shown once without edits, so only the group edit below can lead
					// to the close prompt.
					Ui.Field<TabControl>(master, "tabControl").SelectedIndex = tab;
					Application.DoEvents();
				}
				Ui.Click(master.groupMasterCtrl, "btnNew");
				Type(master.groupMasterCtrl, "txtGroupName", "製造");
				// No keeps the form open, and the Yes queued next lets the second close dispose
				// it.
				Ui.Answer(DialogResult.No);
				Ui.Click(master, "btnClose");
				Assert.False(master.IsDisposed);
				Ui.Answer(DialogResult.Yes);
				Ui.Click(master, "btnClose");
				Assert.True(master.IsDisposed);
				// Both prompts name only the group master, so viewing the other tabs marked
				// nothing as changed.
				Assert.Equal(new[] { "グループマスタの変更を保存しないで終了してもいいですか？", "グループマスタの変更を保存しないで終了してもいいですか？" }, Ui.Messages);
			});
		}
	}
}
