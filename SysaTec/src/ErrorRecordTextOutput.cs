/*
 * Writes one error record as a comma-separated Shift-JIS line ending in CRLF: the card's FelicaID,
 * the time as yyyy/MM/dd HH:mm, the action name and the trimmed notes. It keeps the same 258-byte
 * buffer with offset and remaining-room bookkeeping around base.WriteBuffer as the daily record
 * writer. It sends only the produced bytes to the base binary writer. The constructor that takes a
 * path sets the encoding and path in base fields.
 */
using System;
using System.Text;
using Elrorex.Common.FileIO;

namespace SysaTec
{
    public class ErrorRecordTextOutput :
        Elrorex.Common.FileIO.FileOutput
    {
        // デフォルトコンストラクタ
        public ErrorRecordTextOutput()
        {
        }
        // コンストラクタ
        public ErrorRecordTextOutput(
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

        // エラー記録の出力
        public bool Write(OutputErrorRecord data)
        {
            int iRemainBytes;
            int iOutputBytes;
            int iRetValue;
            try
            {
                //出力用文字列
                // 初期化
                iRemainBytes = 258;
                iOutputBytes = 0;
                // 出力領域の確保
                byte[] bufOutput = new byte[iRemainBytes];

                // 出力値の作成
                // 日次時刻
                string strTime =
                    data.dtTime.ToString("yyyy/MM/dd HH:mm");
                // 行動コード
                string strActionCode = null;
                // Codes "1" to "4" map to the same captions the SysaTecData action buttons use.
                // Any other code, including null, matches no case and leaves strActionCode null
                // for that column.
                switch (data.strActionCode)
                {
                    // 行動＝出勤のとき
                    case "1":
                        strActionCode = "出勤";
                        break;
                    // 行動＝退出のとき
                    case "2":
                        strActionCode = "退出";
                        break;
                    // 行動＝外出のとき
                    case "3":
                        strActionCode = "外出";
                        break;
                    // 行動＝再入のとき
                    case "4":
                        strActionCode = "再入";
                        break;
                }

                // FelicaID＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strFelicaID, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 登録日時＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strTime, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 行動コード＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, strActionCode, iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, ",", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 備考＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, data.strNotes.ToString().Trim(), iRemainBytes);
                // A null strNotes makes ToString throw, so the method returns false; notes are the
                // last column and have no trailing comma.
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;

                // 改行
                iRetValue = base.WriteBuffer(bufOutput, iOutputBytes, "\r\n", iRemainBytes);
                iOutputBytes += iRetValue;
                iRemainBytes -= iRetValue;
                // If the offset has reached the buffer size, the last two bytes become CRLF so the
                // record still ends with a line break.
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
                // Any exception during formatting or writing is reported only as false; the write
                // is the final step in the try.
                return false;
            }
            return true;
        }
    }
}
