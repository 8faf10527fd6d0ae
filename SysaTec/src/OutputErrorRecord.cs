using System;
using System.Text;

namespace SysaTec
{
	/// <summary>
	/// エラー記録用のストレージクラス
	/// </summary>
	/// <remarks>
	/// 
	/// <h3>クラス概要</h3>
	/// <p>
	/// エラー記録用のストレージクラス
	/// </p>
	/// 
	/// <h3>特記事項</h3>
	/// <p>
	/// 特記事項はありません。
	/// </p>
	/// 
	/// </remarks>
	public class OutputErrorRecord
	{
		/// <summary>
		/// FELICA ID
		/// </summary>
		public string strFelicaID;

		/// <summary>
		/// 打刻種別コード
		/// </summary>
		public string strActionCode;

		/// <summary>
		/// シフト名称
		/// </summary>
		public string strShift;

		/// <summary>
		/// 時刻
		/// </summary>
		public DateTime dtTime;

		/// <summary>
		/// 備考
		/// </summary>
		public StringBuilder strNotes;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// 備考の初期化
		/// </p>
		/// 
		/// </remarks>
		public OutputErrorRecord()
		{
			// Only strNotes is set. strFelicaID and strActionCode stay null and must be assigned
			// before sorting with ErrorRecordComparer, which calls CompareTo on them.
			strNotes = new System.Text.StringBuilder();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <remarks>
		/// 
		/// <h3>特記事項</h3>
		/// <p>
		/// 指定した情報で自分を作成し、備考を初期化
		/// </p>
		/// 
		/// </remarks>
		public OutputErrorRecord(string strFelicaID, string strActionCode, string strShift, DateTime dtTime)
		{
			// Sets all three ErrorRecordComparer keys; strNotes always starts empty.
			this.strFelicaID = strFelicaID;
			this.strActionCode = strActionCode;
			this.strShift = strShift;
			this.dtTime = dtTime;
			strNotes = new System.Text.StringBuilder();
		}
	}
}
