using System;
using System.Text;

namespace SysaTec
{
	/// <summary>
	/// 日別集計用のストレージクラス
	/// </summary>
	/// <remarks>
	/// 
	/// <h3>クラス概要</h3>
	/// <p>
	/// 日別集計用のストレージクラス
	/// </p>
	/// 
	/// <h3>特記事項</h3>
	/// <p>
	/// 特記事項はありません。
	/// </p>
	/// 
	/// </remarks>
	public class OutputDailyTimeRecord
	{
		/// <summary>
		/// グループコード
		/// </summary>
		public string strGroupCode;

		/// <summary>
		/// グループ名称
		/// </summary>
		public string strGroupName;

		/// <summary>
		/// 社員番号
		/// </summary>
		public string strEmployeeCode;

		/// <summary>
		/// 氏名
		/// </summary>
		public string strName;

		/// <summary>
		/// 日付
		/// </summary>
		public DateTime dtDate;

		/// <summary>
		/// シフト名称
		/// </summary>
		public string strShift;

		/// <summary>
		/// 打刻1時刻
		/// </summary>
		public DateTime dtRecordingAction1;

		/// <summary>
		/// 打刻2時刻
		/// </summary>
		public DateTime dtRecordingAction2;

		/// <summary>
		/// 打刻3時刻
		/// </summary>
		public DateTime dtRecordingAction3;

		/// <summary>
		/// 打刻4時刻
		/// </summary>
		public DateTime dtRecordingAction4;

		/// <summary>
		/// 打刻1データ数
		/// </summary>
		public int intRecordingActionCount1;

		/// <summary>
		/// 打刻2データ数
		/// </summary>
		public int intRecordingActionCount2;

		/// <summary>
		/// 打刻3データ数
		/// </summary>
		public int intRecordingActionCount3;

		/// <summary>
		/// 打刻4データ数
		/// </summary>
		public int intRecordingActionCount4;

		/// <summary>
		/// 備考
		/// </summary>
		public StringBuilder strNotes;

		//集計のために当日開始日を考慮した条件変更
		/// <summary>
		/// (修正)始業時刻
		/// </summary>
		public DateTime dtWorkBegin;

		/// <summary>
		/// (修正)終業時刻
		/// </summary>
		public DateTime dtWorkEnd;

		/// <summary>
		/// 始業時刻当日開始日
		/// </summary>
		public int intBeginDay;

		/// <summary>
		/// 始業時刻当日開始時刻
		/// </summary>
		public DateTime dtBeginTime;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// 打刻データをカウントする変数と備考を初期化し、シフト名称を未設定に
		/// </p>
		/// 
		/// </remarks>
		public OutputDailyTimeRecord()
		{
			// Each of the four stamp counts starts at zero. strNotes is created so callers can
			// Append without a null check, and a null strShift means no shift set yet.
			// strGroupCode and strEmployeeCode stay null, and dtDate stays DateTime.MinValue.
			intRecordingActionCount1 = 0;
			intRecordingActionCount2 = 0;
			intRecordingActionCount3 = 0;
			intRecordingActionCount4 = 0;
			strNotes = new System.Text.StringBuilder();
			strShift = null;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// 指定した情報で自分を作成し、打刻データをカウントする変数と備考を初期化し、シフト名称を未設定に
		/// </p>
		/// 
		/// </remarks>
		public OutputDailyTimeRecord(string strEmployeeCode, DateTime dtDate)
		{
			// Sets only the employee and date sort keys. strGroupCode stays null, so under
			// DailyTimeRecordComparer these records sort after grouped ones until a group code is
			// assigned.
			this.strEmployeeCode = strEmployeeCode;
			this.dtDate = dtDate;
			intRecordingActionCount1 = 0;
			intRecordingActionCount2 = 0;
			intRecordingActionCount3 = 0;
			intRecordingActionCount4 = 0;
			strNotes = new System.Text.StringBuilder();
			strShift = null;
		}
	}
}
