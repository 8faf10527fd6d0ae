// テストの補助: UI スレッドでの実行、モーダル画面への応答、テスト用データベース、プログラムの起動
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Felica;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SysaTec.Tests
{
	/// <summary>
	/// Runs each test body on its own STA thread and answers modal forms from a timer. OnModal
	/// queues handlers, and each tick hands the newest unhandled modal form to the next handler in
	/// the queue. Run then checks that every handler was used and that no form opened without one.
	/// </summary>
	public static class Ui
	{
		/// <summary>
		/// All state is per thread; Run sets it fresh on each new thread before the body runs.
		/// </summary>
		[ThreadStatic] private static Queue<Action<Form>> handlers;
		[ThreadStatic] private static HashSet<Form> handled;
		[ThreadStatic] private static System.Windows.Forms.Timer timer;
		/// <summary>
		/// Texts of the message boxes answered through Answer, in the order they appeared.
		/// </summary>
		[ThreadStatic] public static List<string> Messages;
		/// <summary>
		/// Title and text of a modal form that opened with nothing queued; that form is cancelled
		/// and Run fails afterwards.
		/// </summary>
		[ThreadStatic] private static string unexpected;
		/// <summary>
		/// Keeps the first exception from a handler. A handler runs from the message loop, so Run
		/// rethrows it only after the body returns.
		/// </summary>
		[ThreadStatic] private static Exception failure;

		/// <summary>テスト本体を専用の UI スレッドで実行する</summary>
		public static void Run(Action body)
		{
			Exception error = null;
			Thread thread = new Thread(() =>
			{
				handlers = new Queue<Action<Form>>();
				handled = new HashSet<Form>();
				Messages = new List<string>();
				TestDb.Folders = new List<string>();
				unexpected = null;
				failure = null;
				try
				{
					body();
					// Handler failures are checked before unexpected forms and leftover handlers,
					// so the first error is the one reported.
					if (failure != null) throw failure;
					if (unexpected != null) throw new Exception("予期しない画面: " + unexpected);
					Assert.True(handlers.Count == 0, "開かれなかった画面への応答が残っています");
				}
				catch (Exception e) { error = e; }
				finally
				{
					if (timer != null) { timer.Dispose(); timer = null; }
					// 閉じたダイアログも破棄する（Mono ではファイナライザでの破棄が落ちることがある）
					foreach (Form f in handled) f.Dispose();
					foreach (Form f in new List<Form>(OpenForms())) f.Dispose();
					// Stops card polling and closes the reader so no polling carries over into the
					// next test.
					TestApp.Close();
					GC.Collect();
					GC.WaitForPendingFinalizers();
					// Removes every folder TestDb.Create made during this test, together with any
					// output written into it.
					foreach (string folder in TestDb.Folders) Directory.Delete(folder, true);
				}
			});
			// Windows Forms needs a single-threaded apartment. Making the thread a background
			// thread keeps a hung test thread from holding the process open.
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			// Waits at most 60 seconds, so a form waiting on a missing answer fails the test
			// instead of hanging the run.
			Assert.True(thread.Join(60000), "画面の操作が終わりません");
			// Rethrown on the calling thread, with the original exception kept as the inner one.
			if (error != null) throw new Exception(error.Message, error);
		}

		private static List<Form> OpenForms()
		{
			List<Form> forms = new List<Form>();
			foreach (Form f in Application.OpenForms) forms.Add(f);
			return forms;
		}

		/// <summary>次に開くモーダル画面を handler で操作する</summary>
		public static void OnModal(Action<Form> handler)
		{
			handlers.Enqueue(handler);
			// One timer per thread serves all queued handlers and runs until Run disposes it.
			if (timer == null)
			{
				timer = new System.Windows.Forms.Timer();
				timer.Interval = 20;
				timer.Tick += delegate
				{
					// 後から開いた画面（ダイアログの上のメッセージボックス）から先に応答する
					List<Form> forms = OpenForms();
					forms.Reverse();
					foreach (Form f in forms)
					{
						// Each modal form is handled only once. A form still open after its
						// handler, such as the password dialog after a wrong entry, is skipped on
						// later ticks.
						if (!f.Modal || !f.Visible || handled.Contains(f)) continue;
						handled.Add(f);
						if (handlers.Count == 0)
						{
							// With nothing queued, the form is cancelled so the test can continue,
							// and Run reports it afterwards.
							unexpected = f.Text + " " + MessageText(f);
							f.DialogResult = DialogResult.Cancel;
						}
						else
						{
							// Tick を抜けてから操作する（操作中に開く画面にもタイマーが働くように）
							Action<Form> next = handlers.Dequeue();
							// A handler that throws cancels its form, so the modal call returns
							// and Run can report the error.
							f.BeginInvoke((MethodInvoker)(() =>
							{
								try { next(f); }
								catch (Exception e) { failure = failure ?? e; f.DialogResult = DialogResult.Cancel; }
							}));
						}
						// Only one form is served per tick; a form opened by a handler is picked
						// up on a later tick.
						return;
					}
				};
				timer.Start();
			}
		}

		/// <summary>次に開くメッセージボックスに answer で答え、その文を Messages に残す</summary>
		public static void Answer(DialogResult answer)
		{
			// The text is recorded before the answer closes the message box.
			OnModal(f => { Messages.Add(MessageText(f)); f.DialogResult = answer; });
		}

		private static string MessageText(Form f)
		{
			// Reads a private field by reflection; for a form without that field the result is
			// null.
			FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			return field == null ? null : (string)field.GetValue(f);
		}

		/// <summary>条件が満たされるまでメッセージを処理する</summary>
		public static void Pump(Func<bool> until, int milliseconds = 5000)
		{
			DateTime limit = DateTime.Now.AddMilliseconds(milliseconds);
			while (!until())
			{
				Assert.True(DateTime.Now < limit, "待ち時間を過ぎました");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		public static T Field<T>(object owner, string name)
		{
			// Walks up through the base types, because GetField on a derived type does not return
			// private fields declared in a base class.
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null) return (T)field.GetValue(owner);
			}
			throw new ArgumentException(name);
		}

		public static string Text(object owner, string name)
		{
			return Field<Control>(owner, name).Text;
		}

		/// <summary>ボタンを押す（Click イベントを発生させる）</summary>
		public static void Click(object owner, string name)
		{
			Control button = Field<Control>(owner, name);
			Assert.True(button.Enabled, name + " が使用できません");
			// OnClick is protected, so it is invoked by reflection. The call is synchronous, so a
			// dialog opened by the click blocks here until a handler closes it.
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
		}

		/// <summary>テキストボックスで Enter キーを押す</summary>
		public static void Enter(object owner, string name)
		{
			// Raises KeyPress with a carriage return, which is the character the Enter key
			// produces.
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Field<Control>(owner, name), new object[] { new KeyPressEventArgs('\r') });
		}

		public static T Find<T>() where T : Form
		{
			// Returns the first open, undisposed form of type T, or null when there is none.
			foreach (Form f in OpenForms()) if (f is T && !f.IsDisposed) return (T)f;
			return null;
		}
	}

	/// <summary>テストごとのデータベース（ビルドが作った 勤怠.mdb の写し）</summary>
	public static class TestDb
	{
		[ThreadStatic] public static List<string> Folders;

		public static string Create()
		{
			// Must be called inside Ui.Run, which creates Folders for the thread. Registering the
			// new folder there lets Run delete it afterwards.
			string folder = Path.Combine(Path.GetTempPath(), "SysaTecTest" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Folders.Add(folder);
			string path = Path.Combine(folder, "勤怠.mdb");
			// The template database is expected next to the test assembly.
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(TestDb).Assembly.Location), "勤怠.mdb"), path);
			return path;
		}

		public static void Exec(string db, string sql)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + db))
			{
				c.Open();
				using (SqliteCommand command = new SqliteCommand(sql, c)) command.ExecuteNonQuery();
			}
		}

		public static DataTable Query(string db, string sql)
		{
			using (SqliteConnection c = new SqliteConnection("Data Source=" + db))
			using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, c))
			{
				DataTable table = new DataTable();
				adapter.Fill(table);
				return table;
			}
		}

		/// <summary>グループ 01:営業 に社員 001:山田 太郎（カード 0123456789abcdef）を登録する</summary>
		public static void AddEmployee(string db)
		{
			Exec(db, "INSERT INTO Tグループマスタ VALUES ('01', '営業');" +
				"INSERT INTO T社員マスタ VALUES ('001', '山田 太郎', 'ヤマダ タロウ', '0123456789abcdef', '01', '1');");
		}
	}

	/// <summary>プログラムを Program.Main と同じ手順で起動する</summary>
	public static class TestApp
	{
		public static TimeRecorderForm Start(string db, string cardFile = null)
		{
			// A null cardFile removes the variable, so one test's card file is not carried into
			// the next test.
			Environment.SetEnvironmentVariable("FELICA_CARD_FILE", cardFile);
			// The data holder is a single shared instance; clearing its tables makes the new
			// database load from scratch.
			SysaTecData.GetInstance().dsTimeRecorder.Tables.Clear();
			TimeRecorderForm form = SysaTec.Program.CreateTimeRecorderForm(db);
			Assert.NotNull(form);
			form.Show();
			// Lets the shown form handle its pending messages before the test acts on it.
			Application.DoEvents();
			return form;
		}

		public static void Close()
		{
			Access.StopPolling();
			Access.CloseReaderWriter();
		}
	}
}
