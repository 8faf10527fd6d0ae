/*
 * Starts the program. CreateTimeRecorderForm loads the masters from the database file into the
 * shared SysaTecData, registers the card-found and card-lost window messages, opens the reader if
 * it can and builds the time recorder form. Main runs that form until it closes, then shuts the
 * reader library down.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Felica;

namespace SysaTec
{
	/// <summary>
	/// SysaTec の起動クラス
	/// </summary>
	public class Program
	{
		[DllImport("user32.dll")]
		private static extern uint RegisterWindowMessage(string lpString);

		/// <summary>
		/// アプリケーションのメイン エントリ ポイント
		/// </summary>
		[STAThread]
		public static void Main()
		{
			SysaTecData dataCommon = SysaTecData.GetInstance();

			// タイムレコーダ画面を作成する
			if (CreateTimeRecorderForm(Path.Combine(Application.StartupPath, "勤怠.mdb")) == null)
			{
				return;
			}
			Application.Run(dataCommon.TimeRecorderForm);

			// リーダライタを閉じる
			if (dataCommon.blnFelicaEnable)
			{
				// Polling is stopped and the reader closed only when it was opened, but
				// DisposeLibrary runs either way.
				Access.StopPolling();
				Access.CloseReaderWriter();
			}
			Access.DisposeLibrary();
		}

		/// <summary>
		/// マスタを読み込み、カードのメッセージとリーダライタを準備してタイムレコーダ画面を作成する
		/// </summary>
		/// <param name="strDatabase">データベースファイル</param>
		/// <returns>タイムレコーダ画面（読み込めなかった場合は null）</returns>
		public static TimeRecorderForm CreateTimeRecorderForm(string strDatabase)
		{
			SysaTecData dataCommon = SysaTecData.GetInstance();
			dataCommon.strDatabase = strDatabase;

			// マスタを読み込む
			if (!dataCommon.GetAppMasterData()
				|| !dataCommon.GetEmployeeMasterData()
				|| !dataCommon.GetGroupMasterData()
				|| !dataCommon.GetShiftMasterData()
				|| !dataCommon.GetTimeRecordDataArea())
			{
				// Reached at the first loader that returns false. The loaders after it are not
				// called, and this one message covers them all.
				MessageBox.Show("データベース（" + strDatabase + "）を読み込めませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			dataCommon.SetShiftButtonProperties();

			// カード発見・喪失のメッセージを登録する
			dataCommon.wmCardFind = (ushort)RegisterWindowMessage(dataCommon.strCardFindMessage);
			dataCommon.wmCardLoss = (ushort)RegisterWindowMessage(dataCommon.strCardLossMessage);

			// リーダライタを開く
			dataCommon.blnFelicaEnable = Access.InitializeLibrary() && Access.OpenReaderWriterAuto();

			// The form is built after blnFelicaEnable is set. Because that flag uses &&,
			// OpenReaderWriterAuto runs only once InitializeLibrary succeeds, and a false flag
			// lets the program run without a reader.
			dataCommon.TimeRecorderForm = new TimeRecorderForm(null);
			return dataCommon.TimeRecorderForm;
		}
	}
}
