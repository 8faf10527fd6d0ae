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
                int exOutputBufSize;
                int iOutputBufSizeMin;
                int iRetValue;
                // 初期化
                exOutputBufSize = 258;
                iOutputBufSizeMin = 0;
                // 出力領域の確保
                byte[] bufOutput = new byte[exOutputBufSize];

                // 出力値の作成
                // 日付
                string strDate =
                    data.dtDate.ToString("yyyy/MM/dd");
                // 出勤時刻
                string strRecordingActionTime1 = null;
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
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, "*,", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // グループコード＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strGroupCode, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // グループ名＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strGroupName, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 社員コード＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strEmployeeCode, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 社員名＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strName, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;
                }else
                {
                // 先頭部分空白
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",,,,,", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;
                }
                // 日付＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strDate, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // シフト＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strShift, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出勤時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strRecordingActionTime1, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 外出時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strRecordingActionTime3, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 再入時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strRecordingActionTime4, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 退出時刻＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strRecordingActionTime2, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 備考＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strNotes.ToString().Trim(), exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 改行
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, "\r\n", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;
                if (iOutputBufSizeMin >= bufOutput.Length)
                {
                    base.WriteBuffer(bufOutput, bufOutput.Length - 2, "\r\n", 2);
                }
                // テキストファイルの出力
                this.bwBinaryWriter.Write(bufOutput, 0, iOutputBufSizeMin);
            }
            // エラー処理の終了
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
    }
}
