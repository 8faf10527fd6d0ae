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
            int exOutputBufSize;
            int iOutputBufSizeMin;
            int iRetValue;
            try
            {
                //出力用文字列
                // 初期化
                exOutputBufSize = 258;
                iOutputBufSizeMin = 0;
                // 出力領域の確保
                byte[] bufOutput = new byte[exOutputBufSize];

                // 出力値の作成
                // 日次時刻
                string strTime =
                    data.dtTime.ToString("yyyy/MM/dd HH:mm");
                // 行動コード
                string strActionCode = null;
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
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, data.strFelicaID, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 登録日時＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strTime, exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, ",", exOutputBufSize);
                iOutputBufSizeMin += iRetValue;
                exOutputBufSize -= iRetValue;

                // 行動コード＋出力セパレータ
                iRetValue = base.WriteBuffer(bufOutput, iOutputBufSizeMin, strActionCode, exOutputBufSize);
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
