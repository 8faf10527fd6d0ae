/*
 * Builds a daily attendance sheet and an error list for a date range from stamp rows in the
 * database. GetData runs in a fixed order: each query fills the shared DataSet ds, then the
 * matching Add method reads that table, and then its list is sorted with its comparer. Stamps that
 * carry an employee number are assigned to a work day and merged into one record per employee per
 * day; the work day can differ from the calendar day because of the shift's day-start setting.
 * Stamps without an employee number become error records, with a note saying whether the card is
 * now registered.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Elrorex.Common.DB;

namespace SysaTec
{
	/// <summary>
	/// 日別集計処理機能
	/// </summary>
	/// <remarks>
	/// 
	/// <h3>クラス概要</h3>
	/// <p>
	/// 日別集計処理機能を提供するクラス
	/// </p>
	/// 
	/// <h3>特記事項</h3>
	/// <p>
	/// 特記事項はありません。
	/// </p>
	/// 
	/// </remarks>
	public class DailyTimeRecordData
	{
		/// <summary>
		/// 日別集計リスト
		/// </summary>
		public ArrayList aryOutputDailyTimeRecord;

		/// <summary>
		/// エラー記録リスト
		/// </summary>
		public ArrayList aryOutputErrorRecord;

		/// <summary>
		/// データセット
		/// </summary>
		private DataSet ds;

		/// <summary>
		/// 共通データ
		/// </summary>
		private SysaTecData dataCommon;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// 共通データを参照し、リストとデータセットを初期化します。
		/// </p>
		/// 
		/// </remarks>
		public DailyTimeRecordData()
		{
			dataCommon = SysaTecData.GetInstance();
			aryOutputDailyTimeRecord = new ArrayList();
			aryOutputErrorRecord = new ArrayList();
			ds = new DataSet();
		}

		#region パブリック メソッド

		/// <summary>
		/// データを取得
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// データを取得します
		/// </p>
		/// 
		/// </remarks>
		/// <returns>
		/// 正常に終了した場合 TRUE<br/>
		/// エラーが発生した場合 FALSE
		/// </returns>
		public bool GetData(DateTime dtBegin, DateTime dtEnd)
		{
			// A failed query returns false at once, and the error query is not run if the stamp
			// query fails.
			if (!GetTimeRecordData(dtBegin, dtEnd))
			{
				return false;
			}
			//日別集計リストにデータを挿入
			AddTimeRecord(dtBegin, dtEnd);
			//日別集計リストをソートする
			DailyTimeRecordComparer comparer = new DailyTimeRecordComparer();
			// Sorting happens only after AddTimeRecord has created every record, so callers see
			// the list ordered by group, employee and date.
			aryOutputDailyTimeRecord.Sort(comparer);

			if (!GetErrorRecordData(dtBegin, dtEnd))
			{
				return false;
			}
			//エラー記録リストにデータを挿入
			AddErrorRecord(dtBegin, dtEnd);

			//エラー記録リストをソートする
			ErrorRecordComparer ecomparer = new ErrorRecordComparer();
			aryOutputErrorRecord.Sort(ecomparer);

			return true;
		}

		/// <summary>
		/// クリア
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// 日別集計リストをクリアします
		/// </p>
		/// 
		/// </remarks>
		public void ClearData()
		{
			// Only the daily list is emptied; the error list and the DataSet keep their contents.
			// TrimToSize then releases the list's spare capacity.
			aryOutputDailyTimeRecord.Clear();
			aryOutputDailyTimeRecord.TrimToSize();
		}
		#endregion

		#region プライベート メソッド

		// ================================================================ 
		/// <summary>
		/// 打刻データを取得します。
		/// </summary>
		/// <returns>正常に終了した場合 TRUE</returns>
		// ---------------------------------------------------------------- 
		private bool GetTimeRecordData(DateTime dtBegin, DateTime dtEnd)
		{
			try
			{
				DBManager dbManager = new DBManager(dataCommon.ConnectionString);
				DBSelectQuery query = new DBSelectQuery("TimeRecord");

				query.AddParam("TR.順序番号");
				query.AddParam("EM.グループコード");
				query.AddParam("グループ名称");
				query.AddParam("TR.社員番号");
				query.AddParam("氏名");
				query.AddParam("打刻種別コード");
                query.AddParam("SM.シフト名称");
				query.AddParam("時刻");
				query.AddParam("始業時刻");
				query.AddParam("終業時刻");
				query.AddParam("当日開始日");
				query.AddParam("当日開始時刻");

				query.AddFrom("((T出退勤時刻 TR LEFT JOIN T社員マスタ EM ON TR.社員番号 = EM.社員番号) LEFT JOIN Tグループマスタ WM ON EM.グループコード = WM.グループコード) LEFT JOIN Tシフトマスタ SM ON TR.シフトコード = SM.シフトコード");
				// Only stamps linked to an employee number are read here; rows where it is null
				// are read by GetErrorRecordData.
				query.AddWhere("TR.社員番号 IS NOT NULL");
				//打刻データは当日開始日を考慮して前後1日取ってくる
				query.AddWhere("時刻 >= #" + dtBegin.AddDays(-1).ToString("yyyy/MM/dd") + "#");
				query.AddWhere("時刻 < #" + dtEnd.AddDays(2).ToString("yyyy/MM/dd") + "#");
				// Rows come back in sequence-number order, and AddTimeRecord relies on that order
				// to decide which stamp of each kind counts as the first.
				query.AddOrder("順序番号");

				// The result is stored as table "TimeRecord" in the shared ds, which is the table
				// name AddTimeRecord reads.
				dbManager.GetDataSet(ds, query);
			}
			catch (Exception)
			{
				// Any exception, from the connection or from the query, is shown to the user in a
				// dialog and turned into a false result.
				MessageBox.Show("打刻データを取得できませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		// ================================================================ 
		/// <summary>
		/// エラーデータを取得します。
		/// </summary>
		/// <returns>正常に終了した場合 TRUE</returns>
		// ---------------------------------------------------------------- 
		private bool GetErrorRecordData(DateTime dtBegin, DateTime dtEnd)
		{
			try
			{
				DBManager dbManager = new DBManager(dataCommon.ConnectionString);
				DBSelectQuery query = new DBSelectQuery("ErrorRecord");

				query.AddParam("TR.FeliCaID");
				query.AddParam("打刻種別コード");
                query.AddParam("SM.シフト名称");
				query.AddParam("時刻");
				query.AddParam("EM.氏名");
				query.AddParam("グループ名称");

                // Here the employee master is joined on the FeliCa ID instead of the employee
                // number. A card registered after the stamp was taken therefore still brings in a
                // name and group.
                query.AddFrom("((T出退勤時刻 TR LEFT JOIN T社員マスタ EM ON TR.FeliCaID = EM.FeliCaID) LEFT JOIN Tグループマスタ WM ON EM.グループコード = WM.グループコード) LEFT JOIN Tシフトマスタ SM ON TR.シフトコード = SM.シフトコード");
				// Only stamps with no employee number are read, the complement of
				// GetTimeRecordData's filter. No order is requested because the error list is
				// sorted afterwards.
				query.AddWhere("TR.社員番号 IS NULL");
				//打刻データは当日開始日を考慮して前後1日取ってくる
				query.AddWhere("時刻 >= #" + dtBegin.AddDays(-1).ToString("yyyy/MM/dd") + "#");
				query.AddWhere("時刻 < #" + dtEnd.AddDays(2).ToString("yyyy/MM/dd") + "#");

				// The result goes into table "ErrorRecord" of the same ds, beside "TimeRecord".
				dbManager.GetDataSet(ds, query);
			}
			catch (Exception)
			{
				MessageBox.Show("エラーデータを取得できませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// 打刻データを日別集計データリストに挿入
		/// </summary>
		/// <returns>正常に終了した場合 TRUE</returns>
		// ---------------------------------------------------------------- 
		private bool AddTimeRecord(DateTime dtBegin, DateTime dtEnd)
		{
			// Each row is mapped to its work day and skipped if that day falls outside
			// dtBegin..dtEnd inclusive. Otherwise it is folded into the record for that employee
			// and day.
			foreach (DataRow row in ds.Tables["TimeRecord"].Rows)
			{
				DBData data = new DBData(row);
				DateTime dtWorkDay;

				GetWorkDate(out dtWorkDay, data);
				
				//出力対象の期間外の場合はスキップ
				if (dtWorkDay < dtBegin || dtWorkDay > dtEnd)
				{
					continue;
				}

				//指定期間の指定社員のデータがリストになかったら追加
				if (!FindOutputDailyTimeRecordByEmployee(data.GetString("社員番号")))
				{
					if (!AddOutputDailyTimeRecordInMonth(
						data.GetString("グループコード"), 
						data.GetString("グループ名称"), 
						data.GetString("社員番号"), 
						data.GetString("氏名"), 
						data.GetDateTime("始業時刻"), 
						data.GetDateTime("終業時刻"), 
						data.GetInteger("当日開始日"), 
						data.GetDateTime("当日開始時刻"), 
						dtBegin, dtEnd))
					{
						return false;
					}
				}

				//既存の日別集計リストを取得
				OutputDailyTimeRecord outputDailyTimeRecord = GetOutputDailyTimeRecord(data.GetString("社員番号"), dtWorkDay);
				// If no record is found the whole pass ends with false. This happens, for example,
				// when dtBegin carries a time of day, because the generated dates then never equal
				// the midnight work day.
				if (outputDailyTimeRecord == null)
				{
					return false;
				}

				//シフト名称を記憶
				if (outputDailyTimeRecord.strShift == null)
				{
					outputDailyTimeRecord.strShift = data.GetString("シフト名称");
				}

				//打刻種別コードで分岐
				switch (data.GetString("打刻種別コード"))
				{
					//出勤
					case "1":
						//シフトが異なる打刻については備考に記載する
						if (! data.GetString("シフト名称").Equals(outputDailyTimeRecord.strShift))
						{
							outputDailyTimeRecord.strNotes.Append("[出]");
							outputDailyTimeRecord.strNotes.Append(data.GetString("シフト名称"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						// The counter, not the time field, records whether a first stamp of this
						// kind has already been seen.
						if (outputDailyTimeRecord.intRecordingActionCount1 == 0)
						{
							outputDailyTimeRecord.dtRecordingAction1 = data.GetDateTime("時刻");
						}
						else
						{
							outputDailyTimeRecord.strNotes.Append("[出]");
							outputDailyTimeRecord.strNotes.Append(data.GetDateTime("時刻").ToString("M/d H:mm"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						outputDailyTimeRecord.intRecordingActionCount1++;
						break;
					//退勤
					case "2":
						//シフトが異なる打刻については備考に記載する
						if (!data.GetString("シフト名称").Equals(outputDailyTimeRecord.strShift))
						{
							outputDailyTimeRecord.strNotes.Append("[退]");
							outputDailyTimeRecord.strNotes.Append(data.GetString("シフト名称"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						if (outputDailyTimeRecord.intRecordingActionCount2 == 0)
						{
							outputDailyTimeRecord.dtRecordingAction2 = data.GetDateTime("時刻");
						}
						else
						{
							outputDailyTimeRecord.strNotes.Append("[退]");
							outputDailyTimeRecord.strNotes.Append(data.GetDateTime("時刻").ToString("M/d H:mm"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						outputDailyTimeRecord.intRecordingActionCount2++;
						break;
					//外出
					case "3":
						//シフトが異なる打刻については備考に記載する
						if (!data.GetString("シフト名称").Equals(outputDailyTimeRecord.strShift))
						{
							outputDailyTimeRecord.strNotes.Append("[外]");
							outputDailyTimeRecord.strNotes.Append(data.GetString("シフト名称"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						if (outputDailyTimeRecord.intRecordingActionCount3 == 0)
						{
							outputDailyTimeRecord.dtRecordingAction3 = data.GetDateTime("時刻");
						}
						else
						{
							outputDailyTimeRecord.strNotes.Append("[外]");
							outputDailyTimeRecord.strNotes.Append(data.GetDateTime("時刻").ToString("M/d H:mm"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						outputDailyTimeRecord.intRecordingActionCount3++;
						break;
					//再開
					case "4":
						//シフトが異なる打刻については備考に記載する
						if (!data.GetString("シフト名称").Equals(outputDailyTimeRecord.strShift))
						{
							outputDailyTimeRecord.strNotes.Append("[再]");
							outputDailyTimeRecord.strNotes.Append(data.GetString("シフト名称"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						if (outputDailyTimeRecord.intRecordingActionCount4 == 0)
						{
							outputDailyTimeRecord.dtRecordingAction4 = data.GetDateTime("時刻");
						}
						else
						{
							outputDailyTimeRecord.strNotes.Append("[再]");
							outputDailyTimeRecord.strNotes.Append(data.GetDateTime("時刻").ToString("M/d H:mm"));
							outputDailyTimeRecord.strNotes.Append(" ");
						}
						outputDailyTimeRecord.intRecordingActionCount4++;
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// エラーデータをエラー記録リストに挿入
		/// </summary>
		/// <returns>正常に終了した場合 TRUE</returns>
		// ---------------------------------------------------------------- 
		private bool AddErrorRecord(DateTime dtBegin, DateTime dtEnd)
		{
			OutputErrorRecord outputErrorRecord;

			//集計対象外の打刻を探して当月以前の打刻をエラーに含めないように調整する
			//出力対象の期間内の打刻の合法的な時間を確認して、
			//合法的な打刻以前のものを出力対象期間の外と判断して出力対象外とする
			int intMinBeginDay = 99;
			int intMaxBeginDay = -99;
			DateTime dtMinBeginTime = DateTime.MaxValue;
			DateTime dtMaxBeginTime = DateTime.MinValue;
			// The shift master is read from the common data's dsTimeRecorder, not from ds.
			foreach (DataRow iRow in dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows)
			{
				DBData iData = new DBData(iRow);
				
				//intMinBeginDay = 最小の当日開始日
				if (iData.GetInteger("当日開始日") < intMinBeginDay)
				{
					intMinBeginDay = iData.GetInteger("当日開始日");
					dtMinBeginTime = DateTime.MaxValue;
				}
				//dtMinBeginTime = intMinBeginDay当日開始日のTシフトマスタの当日開始時刻が最小のもの
				if (iData.GetInteger("当日開始日") == intMinBeginDay && iData.GetDateTime("当日開始時刻") < dtMinBeginTime)
				{
					dtMinBeginTime = iData.GetDateTime("当日開始時刻");
				}
				
				//intMaxBeginDay = 最大の当日開始日
				if (iData.GetInteger("当日開始日") > intMaxBeginDay)
				{
					intMaxBeginDay = iData.GetInteger("当日開始日");
					dtMaxBeginTime = DateTime.MinValue;
				}
				//dtMaxBeginTime = intMaxBeginDay当日開始日のTシフトマスタの当日開始時刻が最大のもの
				if (iData.GetInteger("当日開始日") == intMaxBeginDay && iData.GetDateTime("当日開始時刻") > dtMaxBeginTime)
				{
					dtMaxBeginTime = iData.GetDateTime("当日開始時刻");
				}
			}

			//開始日時 = (dtBegin+intMinBeginDay日)+dtMinBeginTime
			//終了日時 = (dtEnd+intMaxBeginDay日)+dtMaxBeginTime+1日 ※年月の途中で終わる日の打刻データの打刻時間が翌日になる場合があるための1日余計に取る
			dtBegin = dtBegin.AddDays(intMinBeginDay).Add(dtMinBeginTime.TimeOfDay);
			dtEnd = dtEnd.AddDays(intMaxBeginDay + 1).Add(dtMaxBeginTime.TimeOfDay);

			foreach (DataRow row in ds.Tables["ErrorRecord"].Rows)
			{
				DBData data = new DBData(row);

				//出力対象の期間外の場合はスキップ
				if (data.GetDateTime("時刻") < dtBegin || data.GetDateTime("時刻") > dtEnd)
				{
					continue;
				}

				outputErrorRecord = new OutputErrorRecord(data.GetString("FeliCaID"), 
					data.GetString("打刻種別コード"), data.GetString("シフト名称"), data.GetDateTime("時刻"));

				//備考への記載
				if (!data.IsNull("氏名"))
				{
					outputErrorRecord.strNotes.Append("出力時登録あり：");
					outputErrorRecord.strNotes.Append(data.GetString("グループ名称"));
					outputErrorRecord.strNotes.Append("-");
					outputErrorRecord.strNotes.Append(data.GetString("氏名"));
				}
				else
				{
					outputErrorRecord.strNotes.Append("登録なし");
				}

				//エラー記録リストに結果を挿入
				aryOutputErrorRecord.Add(outputErrorRecord);
			}

			return true;
		}

		/// <summary>
		/// 指定の打刻データから、そのデータを集計すべき勤務日を取得
		/// </summary>
		/// <param name="dtWorkDay">勤務日</param>
		/// <param name="data">打刻データ</param>
		// ---------------------------------------------------------------- 
		private void GetWorkDate(out DateTime dtWorkDay, DBData data)
		{
			int intDay;
			string strTime;
			// A null day-start setting is treated as offset 0 with start time "0000", so no stamp
			// falls before it and the stamp's own date is its work day.
			if (data.IsNull("当日開始日"))
			{
				intDay = 0;
				strTime = "0000";
			}
			else
			{
				intDay = data.GetInteger("当日開始日");
				strTime = data.GetDateTime("当日開始時刻").ToString("HHmm");
			}
			DateTime dtTime = data.GetDateTime("時刻");
			// Times are compared as zero-padded "HHmm" strings, whose order matches clock order
			// for these digit-only values; seconds are ignored.
			string strCurrentTime = dtTime.ToString("HHmm");

			//当日開始日が同一日
			if (intDay == 0)
			{
				//打刻時刻が当日開始時刻よりも前のもの
				if (strCurrentTime.CompareTo(strTime) < 0)
				{
					dtWorkDay = dtTime.Date.AddDays(-1);
				}
				else
				{
					dtWorkDay = dtTime.Date;
				}
			}
			//当日開始日が前日
			else if (intDay == -1)
			{
				//打刻時刻が当日開始時刻よりも前のもの
				if (strCurrentTime.CompareTo(strTime) < 0)
				{
					dtWorkDay = dtTime.Date;
				}
				else
				{
					dtWorkDay = dtTime.Date.AddDays(1);
				}
			}
			else
			{
				// Any other offset gets MinValue, which AddTimeRecord's range check then drops.
				dtWorkDay = DateTime.MinValue;
			}
		}

		/// <summary>
		/// 日別集計リストから指定条件のデータの取得
		/// </summary>
		/// <returns>アイテム</returns>
		// ---------------------------------------------------------------- 
		private OutputDailyTimeRecord GetOutputDailyTimeRecord(string strEmployeeCode, DateTime dtDate)
		{
			// A linear scan that needs an exact DateTime match, so dtDate and the work day must
			// both be midnight values.
			foreach (OutputDailyTimeRecord outputDailyTimeRecord in aryOutputDailyTimeRecord)
			{
				if (outputDailyTimeRecord.strEmployeeCode == strEmployeeCode && outputDailyTimeRecord.dtDate == dtDate)
				{
					return outputDailyTimeRecord;
				}
			}
			return null;
		}

		/// <summary>
		/// 日別集計リストから指定条件のデータの有無をチェック
		/// </summary>
		/// <returns>データの有無</returns>
		// ---------------------------------------------------------------- 
		private bool FindOutputDailyTimeRecordByEmployee(string strEmployeeCode)
		{
			// Finding any record for the employee is enough, because
			// AddOutputDailyTimeRecordInMonth creates the whole day range for an employee at once.
			foreach (OutputDailyTimeRecord outputDailyTimeRecord in aryOutputDailyTimeRecord)
			{
				if (outputDailyTimeRecord.strEmployeeCode == strEmployeeCode)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 指定の社員、指定の期間について、各日付のデータを確保
		/// </summary>
		/// <returns>正常に終了した場合 TRUE</returns>
		// ---------------------------------------------------------------- 
		private bool AddOutputDailyTimeRecordInMonth(string strGroupCode, string strGroupName, string strEmployeeCode, string strName, DateTime dtWorkBegin, DateTime dtWorkEnd, int intBeginDay, DateTime dtBeginTime, DateTime dtBegin, DateTime dtEnd)
		{
			//指定期間(開始日～終了日)の処理
			try
			{
				//日付をカウントアップしながら日付分ループ
				for (DateTime iCurrentDate = dtBegin; iCurrentDate.CompareTo(dtEnd) <= 0; iCurrentDate = iCurrentDate.AddDays(1))
				{
					//日別集計リストにアイテムを追加
					OutputDailyTimeRecord outputDailyTimeRecord = new OutputDailyTimeRecord();
					outputDailyTimeRecord.strGroupCode = strGroupCode;
					outputDailyTimeRecord.strGroupName = strGroupName;
					outputDailyTimeRecord.strEmployeeCode = strEmployeeCode;
					outputDailyTimeRecord.strName = strName;
					outputDailyTimeRecord.dtDate = iCurrentDate;
					outputDailyTimeRecord.dtWorkBegin = dtWorkBegin;
					outputDailyTimeRecord.dtWorkEnd = dtWorkEnd;
					outputDailyTimeRecord.intBeginDay = intBeginDay;
					outputDailyTimeRecord.dtBeginTime = dtBeginTime;
					aryOutputDailyTimeRecord.Add(outputDailyTimeRecord);
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
