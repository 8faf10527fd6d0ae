/*
 * Turns one day's attendance data into a single comma-separated line ending in CRLF, encoded as
 * Shift-JIS, and appends it through the base FileOutput's binary writer. The constructor that
 * takes a path sets the encoding and target path in base fields; the parameterless one sets
 * neither. Write builds the line in a fixed 258-byte buffer by calling base.WriteBuffer for each
 * field and separator. It then writes only the bytes produced. The caller's blnFirstRec flag
 * decides whether the group and employee columns are filled or left empty.
 */
using System;
using System.Text;
using Elrorex.Common.FileIO;

namespace SysaTec
{
    public class DailyTimeRecordTextOutput :
        Elrorex.Common.FileIO.FileOutput
    {
        // デフォルトコンストラクタ
        public DailyTimeRecordTextOutput()
        {
        }
        // コンストラクタ
        public DailyTimeRecordTextOutput(
            // 保存先パスの文字列
            string strFileName)
        {
            // 出力先エンコーディングの作成
            this.encEncoding =
                System.Text.Encoding.GetEncoding(
                "shift-jis");
            // 保存先パスの保存
            this.strPathName = strFileName;
        }

        // 日次出退勤記録の出力
        public bool Write(OutputDailyTimeRecord data,
             bool blnFirstRec)
        {
            // エラー処理の開始
            try
            {
                //出力用文字列
                int iRemainBytes;
                int iOutputBytes;
                int iRetValue;
                // 初期化
                iRemainBytes = 258;
                // iRemainBytes starts at the 258-byte buffer size and iOutputBytes at 0. After
                // each WriteBuffer call, the returned count is added to one and taken from the
                // other, so their sum stays 258 and each call is told how much room is left.
                iOutputBytes = 0;
                // 出力領域の確保
                byte[] bufOutput = new byte[iRemainBytes];

                // 出力値の作成
                // 日付
                string strDate =
                    data.dtDate.ToString("yyyy/MM/dd");
                // 出勤時刻
                string strRecordingActionTime1 = null;
                // A time is formatted only when its recording count is above zero. Otherwise the
                // variable stays null, and null is what is handed to WriteBuffer for that column.
                if (data.intRecordingActionCount1 > 0)
                {
                    strRecordingActionTime1 =
                        data.dtRecordingAction1.
                        ToString("HH:mm");
                }
                // 外出時刻
                string strRecordingActionTime3 = null;
                if (data.intRecordingActionCount3 > 0)
                {
                    strRecordingActionTime3 =
                        data.dtRecordingAction3.
                        ToString("HH:mm");
                }
                // 再入時刻
                string strRecordingActionTime4 = null;
                if (data.intRecordingActionCount4 > 0)
                {
                    strRecordingActionTime4 =
                        data.dtRecordingAction4.
                        ToString("HH:mm");
                }
                // 退出時刻
                string strRecordingActionTime2 = null;
                if (data.intRecordingActionCount2 > 0)
                {
                    strRecordingActionTime2 =
                        data.dtRecordingAction2.
                        ToString("HH:mm");
                }

                // 1行目だけ、社員情報を出力する
                if (blnFirstRec == true) {
                // 先頭記号＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, "*,", iRemainBytes);
                // With blnFirstRec true, the line opens with "*" followed by group code, group
                // name, employee code and name, each closed by a comma. Otherwise ",,,,," leaves
                // those five columns empty. Either way the date is the sixth column, e.g.
                // "*,G1,GroupName,100,EmployeeName,yyyy/MM/dd,..." versus ",,,,,yyyy/MM/dd,...".
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // グループコード＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strGroupCode, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // グループ名＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strGroupName, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 社員コード＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strEmployeeCode, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 社員名＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strName, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;
                }else
                {
                // 先頭部分空白
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",,,,,", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;
                }
                // 日付＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strDate, iRemainBytes);
                // The date always comes from dtDate as yyyy/MM/dd; strShift fills the next column.
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // シフト＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strShift, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出勤時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strRecordingActionTime1, iRemainBytes);
                // Times are written in the order attendance (action 1), going out (3), re-entry
                // (4), leaving (2), not in action-code order.
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 外出時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strRecordingActionTime3, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 再入時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strRecordingActionTime4, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 退出時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strRecordingActionTime2, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 備考＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strNotes.ToString().Trim(), iRemainBytes);
                // Notes pass through ToString and Trim, so a null strNotes throws and the catch
                // returns false with nothing written. No comma follows, making notes the last
                // column.
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 改行
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, "\r\n", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;
                // When the offset has reached the buffer size, the final two bytes are overwritten
                // with CRLF so a record that filled the buffer still ends in a line break.
                if (iOutputBytes >= bufOutput.Length)
                {
                    base.WriteBuffer(bufOutput, bufOutput.Length - 2, "\r\n", 2);
                }
                // テキストファイルの出力
                this.bwBinaryWriter.Write(bufOutput, 0, iOutputBytes);
            }
            // エラー処理の終了
            catch (System.Exception)
            {
                // Any exception from formatting, WriteBuffer or the writer gives false. Because
                // the write is the last step, a failure before it writes nothing for this record.
                return false;
            }
            return true;
        }
    }
}
