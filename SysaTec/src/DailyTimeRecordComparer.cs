/*
 * Orders daily records by group code, then employee code, then date, all ascending. A null code
 * sorts after any non-null one. For example, group "A" comes before group "B", and both come
 * before a null group; within one group and employee, the earlier date comes first.
 */
using System;
using System.Collections;

namespace SysaTec
{
	/// <summary>
	/// 日別集計情報比較用クラス
	/// </summary>
	/// <remarks>
	/// 
	/// <h3>クラス概要</h3>
	/// <p>
	/// 日別集計情報比較用の機能を提供するクラス
	/// </p>
	/// 
	/// </remarks>
	public class DailyTimeRecordComparer : IComparer
	{
		#region IComparer メンバ

		int IComparer.Compare(object x, object y)
		{
			OutputDailyTimeRecord l = (OutputDailyTimeRecord)x;
			OutputDailyTimeRecord r = (OutputDailyTimeRecord)y;
			// When both codes are null, neither inner branch returns, so the comparison falls
			// through to the next key.
			if (l.strGroupCode == null || r.strGroupCode == null)
			{
				if (l.strGroupCode != null)
				{
					return -1;
				}
				else if (r.strGroupCode != null)
				{
					return 1;
				}
			}
			else
			{
				if (l.strGroupCode.CompareTo(r.strGroupCode) < 0)
				{
					return -1;
				}
				else if (l.strGroupCode.CompareTo(r.strGroupCode) > 0)
				{
					return 1;
				}
			}
			if (l.strEmployeeCode == null || r.strEmployeeCode == null)
			{
				if (l.strEmployeeCode != null)
				{
					return -1;
				}
				else if (r.strEmployeeCode != null)
				{
					return 1;
				}
			}
			else
			{
				if (l.strEmployeeCode.CompareTo(r.strEmployeeCode) < 0)
				{
					return -1;
				}
				else if (l.strEmployeeCode.CompareTo(r.strEmployeeCode) > 0)
				{
					return 1;
				}
			}
			if (l.dtDate < r.dtDate)
			{
				return -1;
			}
			else if (l.dtDate > r.dtDate)
			{
				return 1;
			}
			return 0;
		}

		#endregion
	}
}
