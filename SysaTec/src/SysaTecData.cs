/*
 * Keeps the application's shared state in a single instance reached through GetInstance. That
 * state is the database path, one DataSet holding the master and time-record tables, and display
 * settings for the action and shift buttons. Each Get...Data method opens a DBManager on
 * ConnectionString and loads a table into dsTimeRecorder under the same name the lookup methods
 * later index. So strDatabase must be set before loading, and each table must be loaded before it
 * is searched. Loaders report failure as false instead of throwing; lookups scan rows in order and
 * return the first match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elrorex.Common.DB;

namespace SysaTec
{
	public class SysaTecData
	{
        /// <summary>
        /// Created by the static initializer; with the constructor private, this is the only
        /// instance and GetInstance returns it.
        /// </summary>
        static private SysaTecData dataSysaTec = new SysaTecData();

        public TimeRecorderForm TimeRecorderForm;

        public string           strDatabase;

        /// <summary>
        /// Every table loaded or searched in this class lives in this DataSet, keyed by table name.
        /// </summary>
        public System.Data.DataSet     dsTimeRecorder;

        public RecordingActionButtonProperties[] propRecordingActionButton;

        public ShiftButtonProperties[] propShiftButton;

        public bool                blnFelicaEnable;
        public readonly string     strCardFindMessage = "WM_CARDFIND";
        public readonly string     strCardLossMessage = "WM_CARDLOSS";

        public ushort           wmCardFind;
        public ushort           wmCardLoss;
        public readonly uint    PollingRetryCount;
        public readonly uint    PollingInterval    = 1;
        public readonly string strSoundFile1  = "JSTRSound1.wav";
        public readonly string strSoundFile2  = "JSTRSound2.wav";

        public bool blnExcelEnable;

        private SysaTecData()
        {
            // データセットの生成
            dsTimeRecorder = new System.Data.DataSet("SysaTec");

            // データボタン表示処理行動区分の設定
            propRecordingActionButton = new RecordingActionButtonProperties[4];

            // Four slots: index i carries action code i+1. Index 0 is "1" (出勤), 1 is "2" (退出), 2
            // is "3" (外出) and 3 is "4" (再入), the same names ErrorRecordTextOutput writes for those
            // codes.
            for (int i = 0; i < 4; ++i)
            {
                propRecordingActionButton[i] = new RecordingActionButtonProperties();
            }
            // 出勤
            propRecordingActionButton[0].RecordingActionCode = "1";
            propRecordingActionButton[
                1].RecordingActionCode = "2";
            propRecordingActionButton[
                2].RecordingActionCode = "3";
            propRecordingActionButton[
                3].RecordingActionCode = "4";
            propRecordingActionButton[
                0].Caption = "出勤";
            propRecordingActionButton[
                1].Caption = "退出";
            propRecordingActionButton[
                2].Caption = "外出";
            propRecordingActionButton[
                3].Caption = "再入";
            propRecordingActionButton[
                0].BackColor = System.Drawing.Color.LightBlue;
            propRecordingActionButton[1].
                BackColor = System.Drawing.Color.Pink;
            propRecordingActionButton[2].
                BackColor = System.Drawing.Color.PaleGreen;
            propRecordingActionButton[3].
                BackColor = System.Drawing.Color.FromArgb(240, 240, 128);

            // データボタン表示処理シフト区分の設定
            propShiftButton = new ShiftButtonProperties[5];
            // Five slots, one per shift code 1 to 5; each starts empty and disabled from the
            // ShiftButtonProperties constructor.
            for (int i = 0; i < 5; ++i)
            {
                propShiftButton[i] =
                    new ShiftButtonProperties();
            }
        }
        // シフトボタン表示処理シフト区分の設定
        public void SetShiftButtonProperties()
        {
            // 変数定義
            int         intShift;
            // 初期化
            for (intShift = 0; intShift < 5; intShift++)
            {
                // All five buttons are cleared and disabled first, so a shift no longer in the
                // table loses its caption on the next call.
                this.propShiftButton[intShift].ShiftCode = "";
                this.propShiftButton[intShift].Enabled = false;
                this.propShiftButton[intShift].Caption = "";
            }
            // ボタンにデータを設定する。
            foreach (System.Data.DataRow drShift in dsTimeRecorder.Tables["Tシフトマスタ"].Rows)
            {
                // Tシフトマスタ must already be loaded by GetShiftMasterData. If it is absent, the table
                // lookup yields null and the loop throws, since this method has no catch.
                DBData dbrShift = new DBData(drShift);
                var strShiftCode = dbrShift.GetString("シフトコード");
                var strShiftName = dbrShift.GetString("シフト名称");
                // int.Parse throws on a non-numeric code, and nothing here catches it. Codes
                // outside 1 to 5 are ignored. A code like "03" parses to 3 and fills index 2 while
                // keeping the text "03" as ShiftCode. If two rows share a code, the later row
                // wins.
                int shiftCode = int.Parse(strShiftCode);
                if (1 <= shiftCode
                    && shiftCode <= 5)
                {
                    this.propShiftButton[shiftCode - 1].ShiftCode = strShiftCode;
                    this.propShiftButton[shiftCode - 1].Enabled = true;
                    this.propShiftButton[shiftCode - 1].Caption = strShiftName;
                }
            }
        }

        public static SysaTecData GetInstance()
        {
            return dataSysaTec;
        }

        /// <summary>
        /// Builds a Jet 4.0 OLE DB connection string with strDatabase quoted as the Data Source and
        /// Mode=Share Deny None. It is rebuilt on every read, so a changed strDatabase takes effect
        /// on the next load.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // 接続文字列
                return "Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;" +
                    "Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Database Password=;Data Source=\"" +
                    this.strDatabase +
                    "\";Password=;Jet OLEDB:Engine Type=5;Jet OLEDB:Global Bulk Transactions=1;" +
                    "Provider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:System database=;Jet OLEDB:SFP=False;" +
                    "Extended Properties=;Mode=Share Deny None;Jet OLEDB:New Database Password=;" +
                    "Jet OLEDB:Create System Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;" +
                    "Jet OLEDB:Compact Without Replica Repair=False;User ID=Admin;" +
                    "Jet OLEDB:Encrypt Database=False";
            }
        }
		// 社員マスタデータの取得
		public bool GetEmployeeMasterData()
		{
			// エラートラップの開始
			try
			{
				// データベースクラスの作成
				DBManager dbmManager = new DBManager(ConnectionString);

				// クエリクラスの作成
				DBSelectQuery dsqSelect = new DBSelectQuery("T社員マスタ");

				// 社員番号項目
				dsqSelect.AddParam("社員番号");
				// 氏名
				dsqSelect.AddParam("氏名");
				// フリガナ
				dsqSelect.AddParam("フリガナ");
				// FelicaID
				dsqSelect.AddParam("FelicaID");
				// グループコード
                dsqSelect.AddParam("グループコード");
				// 在職区分
				dsqSelect.AddParam("在職区分");

				// The six columns listed above are what the employee lookups read, notably 社員番号,
				// 氏名, FelicaID and 在職区分.
				dsqSelect.AddFrom("T社員マスタ");

				// 社員マスタ
				dbmManager.GetDataSet(dsTimeRecorder, dsqSelect);
			}
			// エラートラップの終了
			catch (System.Exception)
			{
				return false;
			}
			// 終了
			return true;
		}

        // グループマスタデータの取得
        public bool GetGroupMasterData()
        {
            // エラートラップの開始
            try
            {
                // データベースクラスの作成
                DBManager dbmManager = new DBManager(ConnectionString);
                DBSelectQuery dsqSelect = new DBSelectQuery("Tグループマスタ");
                dsqSelect.AddFrom("Tグループマスタ");
                
                dbmManager.GetDataSet(dsTimeRecorder, dsqSelect);
            }
            // エラートラップの終了
            catch (System.Exception)
            {
                return false;
            }
            // 終了
            return true;
        }

        // シフトマスタデータの取得
        public bool GetShiftMasterData()
        {
            // エラートラップの開始
            try
            {
                // データベースクラスの作成
                DBManager dbmManager = new DBManager(ConnectionString);
                DBSelectQuery dsqSelect = new DBSelectQuery(
                    "Tシフトマスタ");
                dsqSelect.AddFrom("Tシフトマスタ");

                dbmManager.GetDataSet(dsTimeRecorder, dsqSelect);
            }
            // エラートラップの終了
            catch (System.Exception)
            {
                return false;
            }
            // 終了
            return true;
        }
        //出退勤記録の取得
        public bool GetTimeRecordDataArea()
        {
            // エラートラップの開始
            try
            {
                // データベースクラスの作成
                DBManager dbmManager = new DBManager(ConnectionString);
                DBSelectQuery dsqSelect = new DBSelectQuery(
                    "T出退勤時刻");
                dsqSelect.AddFrom("T出退勤時刻");
                // Only rows whose 順序番号 is NULL are loaded, so rows with a value there never appear
                // in T出退勤時刻.
                dsqSelect.AddWhere("順序番号 IS NULL");

                dbmManager.GetDataSet(dsTimeRecorder, dsqSelect);
            }
            // エラートラップの終了
            catch (System.Exception)
            {
                return false;
            }
            // 終了
            return true;
        }

        // 出退勤記録データの再取得
        public bool RefreshTimeRecordData()
        {
            // エラートラップの開始
            try
            {
                // 出退勤記録テーブルを削除
                dsTimeRecorder.Tables.Remove("T出退勤時刻");
            }
            // エラートラップの終了
            catch (System.Exception)
            {
            }

            // 出退勤記録テーブルを取得
            return(GetTimeRecordDataArea());
        }
        
        // アプリケーションマスタデータの取得
        public bool GetAppMasterData()
        {
            // エラートラップの開始
            try
            {
                // データベースクラスの作成
                DBManager dbmManager = new DBManager(ConnectionString);
                DBSelectQuery dsqSelect =
                    new DBSelectQuery("T設定マスタ");
                dsqSelect.AddFrom("T設定マスタ");
                // Only the row whose 区分 is CTRL is loaded.
                dsqSelect.AddWhereStr("区分 = **", "CTRL");

                dbmManager.GetDataSet(dsTimeRecorder,
                    dsqSelect);

                // When no CTRL row exists, a default one (締月 0, 締日 99) is added to the in-memory
                // table and written back through UpdateDataSet with those three columns. If that
                // write throws, the method returns false but the added row stays in the DataSet.
                if (dsTimeRecorder.Tables["T設定マスタ"].Rows.Count == 0)
                {
                    System.Data.DataRow drNew =
                        dsTimeRecorder.Tables["T設定マスタ"].NewRow();

                    drNew["区分"] = "CTRL";
                    drNew["締月"] = 0;
                    drNew["締日"] = 99;

                    dsTimeRecorder.Tables["T設定マスタ"].Rows.Add(drNew);

                    DBUpdateQuery dbuUpdate =
                        new DBUpdateQuery("T設定マスタ");

                    dbuUpdate.AddFrom("T設定マスタ");
                    // 区分
                    dbuUpdate.AddParam("区分");
                    // 締月
                    dbuUpdate.AddParam("締月");
                    // 締日
                    dbuUpdate.AddParam("締日");

                    dbmManager.UpdateDataSet(dsTimeRecorder,
                        dbuUpdate);
                }
            }
            // エラートラップの終了
            catch (System.Exception)
            {
                return false;
            }
            // 終了
            return true;
        }

        public string GetGroupName(string groupCode)
        {
            // Scans Tグループマスタ comparing codes with ==, returning the first match's グループ名称, or null
            // when none matches. The table must already be loaded.
            foreach (System.Data.DataRow drGroup in
                this.dsTimeRecorder.Tables[
                "Tグループマスタ"].Rows)
            {
                DBData dbrGroup =
                    new DBData(drGroup);

                if (dbrGroup.GetString("グループコード")
                    == groupCode)
                {
                    return dbrGroup.GetString(
                        "グループ名称");
                }
            }
            return null;
        }
		// 社員コードによる氏名の特定
		public bool GetEmployeeNameByEmployeeCode(string employeeCode, out string employeeName)
		{
			// 出力パラメータの初期化
			string felicaID;
			// Overload that discards the FelicaID returned by the three-argument version.
			return (GetEmployeeNameByEmployeeCode(employeeCode,out employeeName,out felicaID));
		}

		// 社員コードによる氏名の特定
		public bool GetEmployeeNameByEmployeeCode(string employeeCode, out string employeeName
            , out string felicaID)
		{
			// 出力パラメータの初期化
			employeeName = null;
			felicaID = null;
			// Returns true with the name and FelicaID of the first row whose 社員番号 equals
			// employeeCode. Both outs stay null and it returns false when none matches. Unlike the
			// FelicaID lookup, rows with 在職区分 "3" are not skipped.
			foreach (System.Data.DataRow drEmployee
				in this.dsTimeRecorder.Tables[
				"T社員マスタ"].Rows)
			{
				// データベースデータクラスの宣言
				DBData dbrEmployee =
					new DBData(drEmployee);

				// 処理対象の行が、指定の社員番号で
				// 行にある社員番号と一致するとき
				// （社員番号が同じなら同一行なので、
				// 　社員番号のみもって、同じかどうか
				// 　を比較する）
				if (dbrEmployee.GetString("社員番号")
					.Equals(employeeCode))
				{
					// 社員氏名を取得
					employeeName =
						dbrEmployee.GetString("氏名");
					//Felica ID取得
                    felicaID = dbrEmployee.GetString("FeliCaID");
					// 処理終了
					return true;
				}
			}
			return false;
		}
		//Felica IDによる社員コードの特定
		public bool GetEmployeeCodeByFelicaID(string felicaID, out string employeeCode)
		{
            // 出力パラメータの初期化
            string	employeeName;
            // Overload that discards the employee name returned by the three-argument version.
            return (GetEmployeeCodeByFelicaID(felicaID,out employeeCode
                ,out employeeName));
		}
		//Felica IDによる社員コードの特定
        public bool GetEmployeeCodeByFelicaID(string felicaID ,out string employeeCode
            ,out string employeeName)
		{
			// 出力パラメータの初期化
			employeeCode = null;
            employeeName = null;
			// Rows whose 在職区分 is "3" are skipped before comparing, so such an employee's card
			// never resolves. Otherwise the first row whose FelicaID equals felicaID supplies the
			// code and name.
			foreach (System.Data.DataRow drEmployee
				in this.dsTimeRecorder.Tables[
				"T社員マスタ"].Rows)
			{
				// データベースデータクラスの宣言
				DBData dbrEmployee =
					new DBData(drEmployee);
				// 無効な社員は調べない
				if (dbrEmployee.GetString("在職区分") == "3") continue;
				// 処理対象の行が、指定のFelica IDで
				// 行にあるFelica IDと一致するとき
				// （Felica IDが同じなら同一行なので、
				// 　Felica IDのみもって、同じかどうか
				// 　を比較する）
				if (dbrEmployee.GetString("FeliCaID")
					.Equals(felicaID))
				{
					// 社員番号を取得
					employeeCode =
						dbrEmployee.GetString("社員番号");
                    //社員名をセット
                    employeeName =
                        dbrEmployee.GetString("氏名");
					// 処理終了
					return true;
				}
			}
			return false;
		}//GetEmployeeCodeByFelicaID
	}
	public class RecordingActionButtonProperties
	{
		public string RecordingActionCode;
		public string Caption;
		public System.Drawing.Color BackColor;
	}
	public class ShiftButtonProperties
	{
		public ShiftButtonProperties()
		{
			// Starts empty and disabled, so a slot that SetShiftButtonProperties does not fill has
			// a defined state.
			this.ShiftCode = "";
			this.Enabled = false;
			this.Caption = "";
		}
		public string ShiftCode;
		public bool Enabled;
		public string Caption;
	}
}
