/*
 * Drives the password dialog and the main menu through the Ui helpers. Each test starts the time
 * recorder on a fresh database copy, queues handlers for the modal forms it expects, clicks
 * buttons, and then checks which forms are visible or disposed. OutputTests reuses OpenMenu to
 * reach the menu.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SysaTec.Tests
{
	// ジョブ 5、6: パスワード入力とメインメニュー
	public class MenuTests
	{
		// パスワード入力画面に password を入れて OK を押す
		public static Action<Form> Password(string password)
		{
			// Returns a handler rather than acting at once, so it can be queued with Ui.OnModal or
			// called directly inside another handler.
			return f => { Ui.Field<TextBox>(f, "txtPassword").Text = password; Ui.Click(f, "btnOK"); };
		}

		// メニューを開く（初期パスワード 0000）
		public static MainMenuForm OpenMenu(TimeRecorderForm form, string password = "0000")
		{
			// The handler must be queued before the click, because the click shows the password
			// dialog modally and returns only after the dialog closes.
			Ui.OnModal(Password(password));
			Ui.Click(form, "btnMenu");
			return Ui.Find<MainMenuForm>();
		}

		[Fact]
		public void WrongPasswordIsRefusedAndTheRightOneOpensTheMenu()
		{
			Ui.Run(() =>
			{
				TimeRecorderForm form = TestApp.Start(TestDb.Create());
				Ui.OnModal(f =>
				{
					// Queued before the wrong entry so that the error message box it raises is
					// answered with OK and recorded. The dialog itself stays open for the second
					// attempt.
					Ui.Answer(DialogResult.OK);
					Password("9999")(f);
					Assert.False(f.DialogResult == DialogResult.OK);
					Password("0000")(f);
				});
				Ui.Click(form, "btnMenu");
				Assert.Equal(new[] { "パスワードが違います。" }, Ui.Messages);
				Assert.True(Ui.Find<MainMenuForm>().Visible);
				Assert.False(form.Visible);
			});
		}

		[Fact]
		public void CancelOfPasswordStaysOnTheTimeRecorder()
		{
			Ui.Run(() =>
			{
				TimeRecorderForm form = TestApp.Start(TestDb.Create());
				Ui.OnModal(f => Ui.Click(f, "btnCancel"));
				Ui.Click(form, "btnMenu");
				Assert.Null(Ui.Find<MainMenuForm>());
				Assert.True(form.Visible);
			});
		}

		[Fact]
		public void MasterMaintenanceReturnsToTheMenuAndReturnRestartsPolling()
		{
			Ui.Run(() =>
			{
				string db = TestDb.Create();
				TestDb.AddEmployee(db);
				string cards = Path.ChangeExtension(db, "txt");
				TimeRecorderForm form = TestApp.Start(db, cards);
				MainMenuForm menu = OpenMenu(form);

				Ui.Click(menu, "btnMasterMaintenance");
				MasterMaintenanceForm master = Ui.Find<MasterMaintenanceForm>();
				Assert.True(master.Visible);
				Assert.False(menu.Visible);
				Ui.Click(master, "btnClose");
				Assert.True(master.IsDisposed);
				Assert.True(menu.Visible);

				Ui.Click(menu, "btnReturn");
				Assert.True(menu.IsDisposed);
				Assert.True(form.Visible);
				File.WriteAllText(cards, "0123456789abcdef\n");
				// The card file written above is picked up by polling only after the menu has
				// returned. Pump waits up to five seconds for the greeting to appear.
				Ui.Pump(() => Ui.Text(form, "lblMessage") != "");
				Assert.Equal("山田 太郎 さん、おはようございます。", Ui.Text(form, "lblMessage"));
			});
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			Ui.Run(() =>
			{
				TimeRecorderForm form = TestApp.Start(TestDb.Create());
				Ui.Click(OpenMenu(form), "btnExit");
				// Processes pending messages so the closing started by Exit finishes before the
				// open forms are counted.
				Application.DoEvents();
				Assert.True(form.IsDisposed);
				Assert.Empty(Application.OpenForms);
			});
		}
	}
}
