/*
 * Drives the time recorder through card touches. Each test builds a database, starts the program
 * with a card file beside it, writes card IDs into that file and checks the message label and the
 * T出退勤時刻 rows. The cases are a registered card, a card reused after its holder retired, an
 * unregistered card with and without 未登録使用不可, two cards at once, and a start without a card file.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SysaTec.Tests
{
	// ジョブ 4: FeliCa カードでの打刻（リーダの代替 libfelica.so とタイムレコーダのメッセージ処理）
	public class FelicaTests
	{
		// カードファイルにカードを書き、表示されたメッセージを返す
		private static string Touch(TimeRecorderForm form, string cardFile, params string[] cards)
		{
			Label message = Ui.Field<Label>(form, "lblMessage");
			// The label is cleared first so the pump waits for the message this touch produces,
			// not one left by the previous touch.
			message.Text = "";
			File.WriteAllLines(cardFile, cards);
			Ui.Pump(() => message.Text != "");
			// Emptying the file afterwards lets the next Touch begin with no card in it.
			File.WriteAllText(cardFile, "");
			return message.Text;
		}

		[Fact]
		public void RegisteredCardPunchesItsEmployee()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				string cards = Path.ChangeExtension(db, "txt");
				TimeRecorderForm form = TestApp.Start(db, cards);
				Assert.True(SysaTecData.GetInstance().blnFelicaEnable);
				Assert.Equal("山田 太郎 さん、おはようございます。", Touch(form, cards, "0123456789ABCDEF"));
				DataRow row = TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows[0];
				// The ID was written in upper case but is stored in lower case.
				Assert.Equal("0123456789abcdef", row["FelicaID"]);
				Assert.Equal("001", row["社員番号"]);
			});
		}

		[Fact]
		public void CardOfARetiredEmployeePunchesForItsNewHolder()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				// Every existing employee is set to 在職区分 '3' before 005 is added with the same
				// card ID, and the punch then goes to 005, the holder with 在職区分 '1'.
				TestDb.Exec(db, "UPDATE T社員マスタ SET 在職区分 = '3';" +
					"INSERT INTO T社員マスタ VALUES ('005', '佐藤 花子', 'サトウ ハナコ', '0123456789abcdef', '01', '1');");
				string cards = Path.ChangeExtension(db, "txt");
				TimeRecorderForm form = TestApp.Start(db, cards);
				Assert.Equal("佐藤 花子 さん、おはようございます。", Touch(form, cards, "0123456789abcdef"));
				Assert.Equal("005", TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows[0]["社員番号"]);
			});
		}

		[Fact]
		public void UnregisteredCardIsStoredWithItsIdOrRefused()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				string cards = Path.ChangeExtension(db, "txt");
				TimeRecorderForm form = TestApp.Start(db, cards);
				Assert.Equal("登録されていないFeliCaです。責任者に連絡して下さい。", Touch(form, cards, "00000000000000ff"));
				DataRow row = TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows[0];
				Assert.Equal("00000000000000ff", row["FelicaID"]);
				Assert.Equal(DBNull.Value, row["社員番号"]);

				// This is set only in the in-memory row and not in the database, so the refusal
				// comes from the shared data set.
				SysaTecData.GetInstance().dsTimeRecorder.Tables["T設定マスタ"].Rows[0]["未登録使用不可"] = 1;
				Assert.Equal("エラー：登録されていないカードです。", Touch(form, cards, "00000000000000fe"));
				Assert.Equal(1, TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows.Count);
			});
		}

		[Fact]
		public void TwoCardsAtOnceAreAnError()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				string cards = Path.ChangeExtension(db, "txt");
				TimeRecorderForm form = TestApp.Start(db, cards);
				Assert.Equal("エラー：カードは1枚ずつ読み取らせて下さい。", Touch(form, cards, "0123456789abcdef", "00000000000000ff"));
				Assert.Equal(0, TestDb.Query(db, "SELECT * FROM T出退勤時刻").Rows.Count);
			});
		}

		[Fact]
		public void WithoutAReaderTheProgramRunsWithoutFelica()
		{
			Ui.Run(() =>
			{
				TestApp.Start(TestDb.Create());
				Assert.False(SysaTecData.GetInstance().blnFelicaEnable);
			});
		}
	}
}
