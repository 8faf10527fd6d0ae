/*
 * Orders error records by FeliCa ID, then stamp time, then action code, all ascending. Each card's
 * stamps therefore appear together in time order, and records equal on all three keys compare as
 * 0.
 */
using System;
using System.Collections;

namespace SysaTec
{
	/// <summary>
	/// エラー記録情報比較用クラス
	/// </summary>
	/// <remarks>
	/// 
	/// <h3>クラス概要</h3>
	/// <p>
	/// エラー記録情報比較用の機能を提供するクラス
	/// </p>
	/// 
	/// </remarks>
	public class ErrorRecordComparer : IComparer
	{
		#region IComparer メンバ

		int IComparer.Compare(object x, object y)
		{
			OutputErrorRecord l = (OutputErrorRecord)x;
			OutputErrorRecord r = (OutputErrorRecord)y;
			if (l.strFelicaID.CompareTo(r.strFelicaID) < 0)
			{
				return -1;
			}
			else if (l.strFelicaID.CompareTo(r.strFelicaID) > 0)
			{
				return 1;
			}
			if (l.dtTime < r.dtTime)
			{
				return -1;
			}
			else if (l.dtTime > r.dtTime)
			{
				return 1;
			}
			if (l.strActionCode.CompareTo(r.strActionCode) < 0)
			{
				return -1;
			}
			else if (l.strActionCode.CompareTo(r.strActionCode) > 0)
			{
				return 1;
			}
			return 0;
		}

		#endregion
	}
}
