/*
 * Base classes and helpers for a Windows Forms program that reads and writes database tables over
 * OLE DB and writes fixed-width byte records. DBBaseCtrl and DBManager load tables with
 * OleDbDataAdapter and push DataTable changes back. Both pick their connection through the virtual
 * GetConnection, so a subclass such as DBOracleBaseCtrl switches databases by overriding that one
 * method. DBQuery and DBUpdateQuery assemble SQL text from lists of column, table, condition and
 * order fragments. DBManager.UpdateDataSet turns each changed row into INSERT, UPDATE or DELETE
 * commands from a DBQuerySet, binding row values as parameters. FileOutput pads or truncates
 * values into byte buffers without splitting Shift-JIS characters, and JsSound exposes the winmm
 * PlaySound call.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Elrorex
{
	namespace Common
	{
		namespace Form
		{
			/// <summary>
			/// フォームコントロール
			/// データベースにアクセスするフォームに使用
			/// 
			/// </summary>
			public class FormBase : System.Windows.Forms.Form
			{
				/// <summary>
				/// Container for designer-created components; InitializeComponent creates it and
				/// Dispose releases it.
				/// </summary>
				private System.ComponentModel.Container components = null;
		
				public FormBase()
				{
					//
					// Windows フォーム デザイナ サポートに必要です。
					//
					InitializeComponent();
				}

				/// <summary>
				/// 使用されているリソースに後処理を実行します。
				/// </summary>
				protected override void Dispose( bool disposing )
				{
					// Standard dispose pattern: owned components are released only on an explicit
					// Dispose (disposing is true), while base.Dispose runs on both paths so the
					// form's own handle is freed either way.
					if( disposing )
					{
						if(components != null)
						{
							components.Dispose();
						}
					}
					base.Dispose( disposing );
				}


				#region Windows フォーム デザイナで生成されたコード
				/// <summary>
				/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
				/// コード エディタで変更しないでください。
				/// </summary>
				private void InitializeComponent()
				{
					this.components = new System.ComponentModel.Container();
					this.Size = new System.Drawing.Size(300,300);
					this.Text = "FormBase";
				}
				#endregion
			}
		}
		namespace Control
		{
			using System;
			using System.Collections;
			using System.ComponentModel;
			using System.Data;
			using System.Drawing;
			using System.Windows.Forms;

			using Elrorex.Common.Base;
			using Elrorex.Common.FlexGrid;

			/// <summary>
			/// 各コントロールを作成する際の基底コントロール
			/// 
			/// </summary>
			public class BaseCtrl : System.Windows.Forms.UserControl
			{
				/// <summary> 
				/// 必要なデザイナ変数です。
				/// </summary>
				private System.ComponentModel.Container components = null;

				public BaseCtrl()
				{
					// この呼び出しは Windows.Forms フォーム デザイナで必要です。
					InitializeComponent();
				}

				/// <summary> 
				/// 使用されているリソースに後処理を実行します。
				/// </summary>
				protected override void Dispose( bool disposing )
				{
					if( disposing )
					{
						if(components != null)
						{
							components.Dispose();
						}
					}
					base.Dispose( disposing );
				}


				#region コンポーネント デザイナで生成されたコード 
				/// <summary> 
				/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
				/// コード エディタで変更しないでください。
				/// </summary>
				private void InitializeComponent()
				{
					this.components = new System.ComponentModel.Container();
				}
				#endregion

				/// <summary>
				/// エラーメッセージ表示
				/// </summary>
				/// <param name="message"></param>
				protected void DispError(string message)
				{
					// Every error report in the database controls goes through here as a modal
					// message box, so the calling method blocks until the user closes it and then
					// returns false.
					MessageBox.Show(message);
				}
			}

			/// <summary>
			/// データベースに接続する用のユーザーコントロール
			/// 
			/// </summary>
			public class DBBaseCtrl : BaseCtrl
			{
				/// <summary>
				/// Jet connection built in InitializeComponent and returned by GetConnection. It is
				/// private, so the field of the same name in DBOracleBaseCtrl is a separate object
				/// and does not replace this one.
				/// </summary>
				private System.Data.OleDb.OleDbConnection odc;
				private System.ComponentModel.Container components = null;
				public DBBaseCtrl()
				{
					// この呼び出しは Windows.Forms フォーム デザイナで必要です。
					InitializeComponent();
				}

				/// <summary> 
				/// 使用されているリソースに後処理を実行します。
				/// </summary>
				protected override void Dispose( bool disposing )
				{
					if( disposing )
					{
						if(components != null)
						{
							components.Dispose();
						}
					}
					base.Dispose( disposing );
				}


				#region コンポーネント デザイナで生成されたコード 
				/// <summary> 
				/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
				/// コード エディタで変更しないでください。
				/// </summary>
				private void InitializeComponent()
				{
					this.odc = new System.Data.OleDb.OleDbConnection();
					//
					// odc
					//
					this.odc.ConnectionString = "Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Database Lo" +
						"cking Mode=1;Jet OLEDB:Database Password=;Data Source=\"H:\\dev\\src\\MINOLIO\\kin" +
						"tai\\勤怠.mdb\";Password=;Jet OLEDB:Engine Type=5;Jet OLEDB:Global Bulk Transactions=1;P" +
						"rovider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:System database=;Jet OLEDB:SFP=False;E" +
						"xtended Properties=;Mode=Share Deny None;Jet OLEDB:New Database Password=;Jet OLEDB" +
						":Create System Database=False;Jet OLEDB:Don\'t Copy Locale on Compact=False;Jet OLED" +
						"B:Compact Without Replica Repair=False;User ID=Admin;Jet OLEDB:Encrypt Database=Fals" +
						"e";

					this.Name = "DBBaseCtrl";

				}
				#endregion

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="dt"></param>
				/// <returns></returns>
				protected bool CheckUpdateDataSet(DataTable dt)
				{

					// Checks the whole DataSet that owns dt, not only dt, so a change in any
					// sibling table also gives true. If dt belongs to no DataSet, dt.DataSet is
					// null and this throws NullReferenceException.
					return dt.DataSet.HasChanges();
				}


				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <param name="tableName"></param>
				/// <returns></returns>
				protected bool UpdateTable(System.Data.OleDb.OleDbDataAdapter oda, DataSet ds, string tableName)
				{
					// Same as the four-argument overload with check false, so changes are saved
					// without asking the user.
					return UpdateTable(oda, ds, false, tableName);
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <param name="check"></param>
				/// <param name="tableName"></param>
				/// <returns></returns>
				protected bool UpdateTable(System.Data.OleDb.OleDbDataAdapter oda, DataSet ds, bool check, string tableName)
				{
					// Stays false when nothing changed or the user declines, so false does not by
					// itself mean the save failed.
					bool ret = false;

					if (this.CheckUpdateDataSet(ds.Tables[tableName]))
					{
						bool msg = true;
						if (check)
						{
							// Any answer other than Yes leaves the table's pending changes in
							// memory without writing them.
							if (MessageBox.Show("データが変更されています。\nテーブルを更新しますか？", "更新確認", MessageBoxButtons.YesNo) != DialogResult.Yes)
							{
								msg = false;
							}
						}
						if (msg)
						{
							// Passes on the result of UpdateDataSet, which is false on failure
							// after an error message was shown.
							ret = this.UpdateDataSet(oda, ds.Tables[tableName]);
						}
					}

					return ret;
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 接続情報を返します。
				/// 継承先でオーバーライドすると使用するデータベースの変更が可能
				/// </summary>
				/// <returns></returns>
				protected virtual System.Data.OleDb.OleDbConnection GetConnection()
				{
					// Every load and save in this class gets its connection from here, so
					// overriding it redirects all of them to another database.
					return this.odc;
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <param name="tableName"></param>
				/// <returns></returns>
				public bool GetDataSet(System.Data.OleDb.OleDbDataAdapter oda, DataSet ds, string tableName)
				{
					try
					{
						// Takes the connection through the virtual method, so a DBOracleBaseCtrl
						// instance loads from the Oracle connection instead of the Jet one.
						System.Data.OleDb.OleDbConnection odc = this.GetConnection();
						oda.SelectCommand.Connection = odc;

						// Open sits outside the inner try, so a connection failure goes to the
						// outer catch and shows the connection-failure text instead of the query
						// error.
						odc.Open();
						try
						{

							oda.SelectCommand.ExecuteNonQuery();

							// Fill adds rows to what the table already holds, so clearing first
							// makes the table show only the freshly read rows.
							ds.Tables[tableName].Clear();
							oda.Fill(ds.Tables[tableName]);
						}
						catch (System.Data.OleDb.OleDbException exc)
						{
							this.DispError(exc.Message);
							return false;
						}
						catch (System.Exception exc)
						{
							this.DispError(exc.Message);
							return false;
						}
						finally
						{
							// Runs after success and after both handled errors; detaching the
							// command keeps the adapter from holding on to this connection between
							// calls.
							oda.SelectCommand.Connection = null;
							odc.Close();
						}
					}
					catch (System.Exception ex)
					{
						// Also catches failures from GetConnection, Open, or a null SelectCommand,
						// and appends the exception source to the message.
						this.DispError(ex.Message + ex.Source + "\n接続に失敗しました。");
						return false;
					}
					return true;
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <returns></returns>
				protected bool UpdateDataSet(System.Data.OleDb.OleDbDataAdapter oda, DataTable dt)
				{
					// When the DataSet has no pending changes, nothing is written and the method
					// returns true.
					if (dt.DataSet.HasChanges())
					{
						// GetChanges returns a copy holding only added, modified and deleted rows.
						// It is null when this table has none, for example when only another table
						// in the same DataSet changed.
						System.Data.DataTable dtTable = dt.GetChanges();
						if (dtTable == null)
						{
							return false;
						}

						// Rows flagged with errors stop the whole save, so none of the changes are
						// written.
						if (dtTable.HasErrors)
						{
							return false;
						}

						try
						{
							// All four adapter commands must be set beforehand; a missing one
							// throws NullReferenceException here, which the catch turns into a
							// message and false.
							System.Data.OleDb.OleDbConnection odc = this.GetConnection();
							oda.SelectCommand.Connection = odc;
							oda.UpdateCommand.Connection = odc;
							oda.DeleteCommand.Connection = odc;
							oda.InsertCommand.Connection = odc;

							// The adapter opens the closed connection itself for Update and Fill
							// and closes it again afterwards, so no explicit Open is needed here.
							oda.Update(dtTable);
							// Refreshes the change copy with values read back after the write.
							oda.Fill(dtTable);
							// Marks every row of the original table unchanged, so the next
							// HasChanges is false and the same edits are not sent twice.
							dt.AcceptChanges();
						}
						catch (System.Exception e)
						{
							this.DispError(e.ToString());
							return false;
						}
					}

					return true;
				}

				/// <summary>
				/// DBManagerクラスのインスタンスを返す
				/// </summary>
				/// <returns></returns>
				public Elrorex.Common.DB.DBManager GetDBManager()
				{
					// Each call returns a new DBManager whose connection has no connection string.
					return new Elrorex.Common.DB.DBManager();
				}

			}

			/// <summary>
			/// Orecleデータベース接続の基底クラス
			/// </summary>
			public class DBOracleBaseCtrl : DBBaseCtrl
			{

				/// <summary> 
				/// 必要なデザイナ変数です。
				/// </summary>
				private System.ComponentModel.Container components = null;

				/// <summary>
				/// Oracle connection that this class's GetConnection returns; it shadows nothing in
				/// the base, which keeps its own Jet connection.
				/// </summary>
				private System.Data.OleDb.OleDbConnection odc;

				/// <summary>
				/// Base constructors run first, so the BaseCtrl and DBBaseCtrl InitializeComponent
				/// calls finish (creating the Jet connection) before this one creates the Oracle
				/// connection.
				/// </summary>
				public DBOracleBaseCtrl()
				{
					// この呼び出しは Windows.Forms フォーム デザイナで必要です。
					InitializeComponent();
				}

				/// <summary> 
				/// 使用されているリソースに後処理を実行します。
				/// </summary>
				protected override void Dispose( bool disposing )
				{
					if( disposing )
					{
						if(components != null)
						{
							components.Dispose();
						}
					}
					base.Dispose( disposing );
				}

				#region コンポーネント デザイナで生成されたコード 
				/// <summary> 
				/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
				/// コード エディタで変更しないでください。
				/// </summary>
				private void InitializeComponent()
				{
					this.odc = new System.Data.OleDb.OleDbConnection();
					//
					// odc
					//
					this.odc.ConnectionString = "Provider=\"MSDAORA.1\";User ID=dev;Data Source=dbserver.example;Password=YOUR_PASSWORD";

					this.Name = "DBBaseCtrl";

				}
				#endregion

				/// <summary>
				/// 接続情報を返します。
				/// </summary>
				/// <returns></returns>
				protected override System.Data.OleDb.OleDbConnection GetConnection()
				{
					// Makes the inherited GetDataSet and UpdateDataSet of DBBaseCtrl use the
					// Oracle connection.
					return this.odc;
				}

			}
		}

		namespace Base
		{
			/// <summary>
			/// フォームコントロール
			/// 共通クラス用基底クラス
			/// </summary>
			public class CmnBase
			{
				public CmnBase()
				{
				}

				/// <summary>
				/// The body is empty, so DBManager's calls here only hand over the exception before
				/// rethrowing it.
				/// </summary>
				public void SetException(Exception ex)
				{
				}
			}
		}

		namespace FileIO
		{
			using System;
			using System.IO;
			using System.Text;

			/// <summary>
			/// ファイル出力を補助するクラス。ファイル入出力関連の例外をcatchして内容を判断し、
			/// それぞれ単独で例外を検出するよりも簡単に情報を検出できる。ファイル出力の
			/// ための機能は System.IO.FileStreamをベースで作成されている。
			/// </summary>
			/// <remarks>
			/// 例外の詳細な対処法は、MSDNライブラリーのクラスライブラリを参照する。
			/// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpref/html/frlrfsystemiofileclassdeletetopic.asp
			/// </remarks>
			public class FileOutput
			{
				/// <summary>
				/// Set by Create and cleared by Close; the writer wraps this stream, so closing the
				/// stream ends both.
				/// </summary>
				protected System.IO.FileStream fsFileStream;
				protected System.IO.BinaryWriter bwBinaryWriter;

				/// <summary>
				/// Used by every WriteBuffer overload to turn text into bytes. It is never assigned
				/// in this class, so a subclass must set it first; otherwise GetBytes throws and
				/// WriteBuffer returns -1.
				/// </summary>
				protected System.Text.Encoding encEncoding;

				/// <summary>
				/// 書込みファイル名
				/// </summary>
				protected string strPathName = "";

				/// <summary>
				/// 引数無しのコンストラクタ。ファイル出力先を指定せずに初期化をするときに使用する。
				/// </summary>
				public FileOutput()
				{
				}

				/// <summary>
				/// ファイルの存在をチェックする。
				/// </summary>
				/// <returns>存在し手いればtrue、そうでなければfalseを返す</returns>
				public bool Exists()
				{
					// strPathName starts empty and is set only by subclasses; with an empty or
					// invalid path File.Exists returns false and does not throw.
					return System.IO.File.Exists(this.strPathName);
				}

				/// <summary>
				/// ファイルを削除する
				/// </summary>
				/// <returns>ステータス。FileOutput.FileOutputStatusを参照する</returns>
				public FileOutputStatus Delete()
				{
					try
					{
						// File.Delete does not throw when the file is absent, so that case also
						// returns Success.
						System.IO.File.Delete(this.strPathName);
					}
					catch (System.UnauthorizedAccessException) { return FileOutputStatus.UnauthorizedAccessError; }
					catch (System.ArgumentNullException) { return FileOutputStatus.ArgumentNullError; }
					catch (System.ArgumentException) { return FileOutputStatus.ArgumentError; }
					catch (System.IO.PathTooLongException) { return FileOutputStatus.PathTooLongError; }
					catch (System.IO.DirectoryNotFoundException) { return FileOutputStatus.DirectoryNotFoundError; }
					catch (System.IO.IOException) { return FileOutputStatus.IOError; }
					catch (System.NotSupportedException) { return FileOutputStatus.NotSupportedError; }
					// Derived exception types are caught before their bases (ArgumentNullException
					// before ArgumentException, PathTooLong and DirectoryNotFound before
					// IOException); the reverse order does not compile. Exceptions not listed here
					// propagate to the caller.
					return FileOutputStatus.Success;
				}

				/// <summary>
				/// ファイルを生成する
				/// </summary>
				/// <returns>ステータス。FileOutput.FileOutputStatusを参照する</returns>
				public FileOutputStatus Create()
				{
					try
					{
						// File.Create replaces an existing file at this path with an empty one.
						this.fsFileStream = System.IO.File.Create(this.strPathName);
						// Only created when File.Create succeeded; on failure both fields keep
						// their previous values.
						this.bwBinaryWriter = new System.IO.BinaryWriter(this.fsFileStream);
					}
					catch (System.UnauthorizedAccessException) { return FileOutputStatus.UnauthorizedAccessError; }
					catch (System.ArgumentNullException) { return FileOutputStatus.ArgumentNullError; }
					catch (System.ArgumentException) { return FileOutputStatus.ArgumentError; }
					catch (System.IO.PathTooLongException) { return FileOutputStatus.PathTooLongError; }
					catch (System.IO.DirectoryNotFoundException) { return FileOutputStatus.DirectoryNotFoundError; }
					catch (System.IO.IOException) { return FileOutputStatus.IOError; }
					catch (System.NotSupportedException) { return FileOutputStatus.NotSupportedError; }
					catch (System.Exception) { return FileOutputStatus.SystemError; }
					return FileOutputStatus.Success;
				}

				/// <summary>
				/// ファイルのストリームを閉じる
				/// </summary>
				/// <returns>ステータス。FileOutput.FileOutputStatusを参照する</returns>
				public FileOutputStatus Close()
				{
					try
					{
						// Must follow a successful Create; if fsFileStream is null this throws
						// NullReferenceException, which is not among the caught types.
						this.fsFileStream.Close();
						this.fsFileStream = null;
						this.bwBinaryWriter = null;
					}
					catch (System.IO.IOException) { return FileOutputStatus.IOError; }
					return FileOutputStatus.Success;
				}

				/// <summary>
				/// バイナリファイルに文字列を書き出す
				/// </summary>
				/// <param name="buff">バイト配列</param>
				/// <param name="intOffset">バッファのオフセット</param>
				/// <param name="strValue">書き出す文字列</param>
				/// <param name="charPad">パディング文字</param>
				/// <param name="intFixedBytes">fixされたバイト数</param>
				/// <param name="blnLeftPad">パディングが左はtrue、右はfalse</param>
				/// <returns>失敗した場合は-1、成功した場合は指定されたバイト数を返す</returns>
				protected int WriteBuffer(byte[] buff, int intOffset, string strValue, char charPad, int intFixedBytes, bool blnLeftPad)
				{
					// A null value is written as all padding.
					if (strValue == null)
					{
						strValue = "";
					}
					try
					{
						int intOutBytes;
						byte[] outValue = encEncoding.GetBytes(strValue);
						// Values as long as or longer than the field are cut to intFixedBytes;
						// shorter values keep their length and are padded below.
						if (outValue.Length >= intFixedBytes)
						{
							intOutBytes = intFixedBytes;
							// The boundary check runs only for Shift-JIS; for other encodings the
							// cut is made at exactly intFixedBytes, even inside a multi-byte
							// character.
							if (encEncoding.WebName == "shift_jis")
							{
								// Shift-JIS特有の2バイト文字が途中で切れるか（最後のバイトが2バイト文字の1バイト目か）を先頭から文字ごとに進めてチェック
								// 2バイト文字の1バイト目は 0x80 <= X <= 0x9F, 0xE0 <= X <= 0xFC
								int intCharPos = 0;
								// Steps one character at a time: a lead byte moves two positions,
								// any other byte one. Example: "aあ" encodes as 0x61 0x82 0xA0;
								// with 2 fixed bytes, 0x61 moves to 1, then 0x82 is a lead byte
								// and moves to 3.
								while (intCharPos < intOutBytes)
								{
									byte leadByte = outValue[intCharPos];
									intCharPos += ((leadByte >= 0x80 && leadByte <= 0x9f) || (leadByte >= 0xe0 && leadByte <= 0xfc)) ? 2 : 1;
								}
								// Ending past the limit means the last byte kept would be the
								// first half of a two-byte character. In the example 3 > 2, so
								// only one byte ("a") is kept and the freed byte becomes padding.
								if (intCharPos > intOutBytes)
								{
									intOutBytes--;
								}
							}
						}
						else
						{
							intOutBytes = outValue.Length;
						}
						// The field is exactly full, so no padding is needed.
						if (intOutBytes == intFixedBytes)
						{
							System.Buffer.BlockCopy(outValue, 0, buff, intOffset, intOutBytes);
						}
						else
						{
							int intPadBytes = intFixedBytes - intOutBytes;
							// Padding fills the gap up to intFixedBytes. Only intPadBytes bytes of
							// padValue are copied, so a pad character that encodes to more than
							// one byte fills the gap with its byte sequence cut short.
							byte[] padValue = encEncoding.GetBytes(new string(charPad, intPadBytes));
							if (blnLeftPad)
							{
								// Left padding right-aligns the value, for example 42 into 5 bytes
								// with '0' gives "00042". Right padding gives "42" followed by the
								// pad characters.
								System.Buffer.BlockCopy(padValue, 0, buff, intOffset, intPadBytes);
								System.Buffer.BlockCopy(outValue, 0, buff, intOffset + intPadBytes, intOutBytes);
							}
							else
							{
								System.Buffer.BlockCopy(outValue, 0, buff, intOffset, intOutBytes);
								System.Buffer.BlockCopy(padValue, 0, buff, intOffset + intOutBytes, intPadBytes);
							}
						}
						// On success the result is always intFixedBytes; a buffer too small for
						// offset plus field makes BlockCopy throw, which gives -1.
						return intFixedBytes;
					}
					catch (Exception) { return -1; }
				}

				// 以下オーバーロード
				protected int WriteBuffer(byte[] buff, int intOffset, int intValue, char charPad, int intFixedBytes, bool blnLeftPad)
				{
					// int.ToString uses no digit grouping, so -5 becomes "-5", and the minus sign
					// counts as one byte of the field.
					string strValue = intValue.ToString();
					return WriteBuffer(buff, intOffset, strValue, charPad, intFixedBytes, blnLeftPad);
				}

				protected int WriteBuffer(byte[] buff, int intOffset, decimal decValue, char charPad, int intFixedBytes, bool blnLeftPad)
				{
					// decimal.ToString follows the current culture's decimal separator and keeps
					// trailing zeros, so 1.50m is written as "1.50" with a period under a culture
					// that uses a period.
					string strValue = decValue.ToString();
					return WriteBuffer(buff, intOffset, strValue, charPad, intFixedBytes, blnLeftPad);
				}

				/// <summary>
				/// バイナリファイルに文字列を書き出し、実際のバイト数を返す
				/// </summary>
				/// <param name="buff">バイト配列</param>
				/// <param name="intOffset">バッファのオフセット</param>
				/// <param name="strValue">書き出す文字列</param>
				/// <param name="intMaxBytes">最大のバイト数</param>
				/// <returns>失敗した場合は-1、成功した場合は書き出されたバイト数を返す</returns>
				protected int WriteBuffer(byte[] buff, int intOffset, string strValue, int intMaxBytes)
				{
					// Variable-length version: no padding, and the value never takes more than
					// intMaxBytes bytes.
					if (strValue == null)
					{
						strValue = "";
					}
					try
					{
						byte[] outValue = encEncoding.GetBytes(strValue);
						int intOutBytes = outValue.Length;
						if (intOutBytes >= intMaxBytes)
						{
							intOutBytes = intMaxBytes;
							// Same Shift-JIS boundary trim as the fixed-width overload, so the
							// result may be one byte shorter than intMaxBytes.
							if (encEncoding.WebName == "shift_jis")
							{
								// Shift-JIS特有の2バイト文字が途中で切れるか（最後のバイトが2バイト文字の1バイト目か）を先頭から文字ごとに進めてチェック
								// 2バイト文字の1バイト目は 0x80 <= X <= 0x9F, 0xE0 <= X <= 0xFC
								int intCharPos = 0;
								while (intCharPos < intOutBytes)
								{
									byte leadByte = outValue[intCharPos];
									intCharPos += ((leadByte >= 0x80 && leadByte <= 0x9f) || (leadByte >= 0xe0 && leadByte <= 0xfc)) ? 2 : 1;
								}
								if (intCharPos > intOutBytes)
								{
									intOutBytes--;
								}
							}
						}
						System.Buffer.BlockCopy(outValue, 0, buff, intOffset, intOutBytes);
						// The caller advances its offset by this count; -1 means an exception, for
						// example a null encoding or a buffer too small.
						return intOutBytes;
					}
					catch (Exception) { return -1; }
				}

				// 以下オーバーロード
				protected int WriteBuffer(byte[] buff, int intOffset, int intValue, int intMaxBytes)
				{
					string strValue = intValue.ToString();
					return WriteBuffer(buff, intOffset, strValue, intMaxBytes);
				}

				protected int WriteBuffer(byte[] buff, int intOffset, decimal decValue, int intMaxBytes)
				{
					string strValue = decValue.ToString();
					return WriteBuffer(buff, intOffset, strValue, intMaxBytes);
				}

				/// <summary>
				/// このクラスのメソッドで返ってくるエラーコード。
				/// 成功、引数エラーのような大まかな分類になっている。
				/// </summary>
				public enum FileOutputStatus
				{
					/// <summary>
					/// Success is 0 and each error has its own code; SystemError is returned only
					/// by Create, the only method with a catch-all.
					/// </summary>
					Success = 0,
					UnauthorizedAccessError = 1,
					ArgumentError = 2,
					ArgumentNullError = 3,
					PathTooLongError = 4,
					DirectoryNotFoundError = 5,
					IOError = 6,
					NotSupportedError = 7,
					SystemError = 8
				}
			}
		}

		namespace DB
		{
			using System;
			using System.Data;
			using System.Data.OleDb;
			using System.Collections;
			using Elrorex.Common.Base;

			/// <summary>
			/// Oledbの機能を集約したDB操作用クラス
			/// </summary>
			public class DBManager : Elrorex.Common.Base.CmnBase
			{
				/// <summary>
				/// Connection returned by GetConnection. It is also the one closed in the finally
				/// of the DataTable/DBQuerySet UpdateDataSet.
				/// </summary>
				private System.Data.OleDb.OleDbConnection odc;

				/// <summary>
				/// コンストラクタ
				/// </summary>
				public DBManager()
				{
					// The connection has no connection string, so it must get one before any query
					// runs.
					this.odc = new System.Data.OleDb.OleDbConnection();
				}

				/// <summary>
				/// コネクションの案時を指定してコンストラクタ
				/// </summary>
				/// <param name="str"></param>
				public DBManager(string str)
				{
					// str is passed to OleDbConnection as its connection string.
					this.odc = new System.Data.OleDb.OleDbConnection(str);
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="dt"></param>
				/// <returns></returns>
				protected bool CheckUpdateDataSet(DataTable dt)
				{

					// Same rule as in DBBaseCtrl: any pending change in the owning DataSet counts,
					// and a table without a DataSet throws.
					return dt.DataSet.HasChanges();
				}


				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <param name="tableName"></param>
				/// <returns></returns>
				protected bool UpdateTable(System.Data.OleDb.OleDbDataAdapter oda, DataSet ds, string strTableName)
				{
					return this.UpdateTable(oda, ds, false, strTableName);
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <param name="check"></param>
				/// <param name="tableName"></param>
				/// <returns></returns>
				protected bool UpdateTable(System.Data.OleDb.OleDbDataAdapter oda, DataSet ds, bool check, string strTableName)
				{
					bool ret = false;

					if (this.CheckUpdateDataSet(ds.Tables[strTableName]))
					{
						this.UpdateDataSet(oda, ds.Tables[strTableName]);
						// ret shows only that changes existed; UpdateDataSet reports problems by
						// throwing, so they do not reach this flag.
						ret = true;
					}

					return ret;
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 接続情報を返します。
				/// 継承先でオーバーライドすると使用するデータベースの変更が可能
				/// </summary>
				/// <returns></returns>
				protected virtual System.Data.OleDb.OleDbConnection GetConnection()
				{
					// Overriding this in a subclass redirects every DBManager query and update to
					// another connection.
					return this.odc;
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <param name="tableName"></param>
				/// <returns></returns>
				public bool GetDataSet(System.Data.OleDb.OleDbDataAdapter oda, DataSet ds, string strTableName)
				{
					try
					{
						System.Data.OleDb.OleDbConnection odc = this.GetConnection();
						oda.SelectCommand.Connection = odc;

						// Unlike the DBBaseCtrl version, the table is not cleared first, so loaded
						// rows are added to those already present.
						odc.Open();
						try
						{

							oda.SelectCommand.ExecuteNonQuery();
							oda.Fill(ds.Tables[strTableName]);
						}
						catch (System.Data.OleDb.OleDbException exc)
						{
							// Errors are passed up to the caller instead of being shown, so
							// callers of DBManager must catch them.
							throw exc;
						}
						catch (System.Exception exc)
						{
							throw exc;
						}
						finally
						{
							// The command is detached and the connection closed even when the
							// exception is rethrown.
							oda.SelectCommand.Connection = null;
							odc.Close();
						}
					}
					catch (System.Exception ex)
					{
						// Receives every failure, including from Open, before the exception goes
						// to the caller.
						this.SetException(ex);
						throw ex;
					}
					return true;
				}

				/// <summary>
				/// ドットネットのデータベースクエリー用のメソッド
				/// 使用しないで下さい。
				/// </summary>
				/// <param name="oda"></param>
				/// <param name="ds"></param>
				/// <returns></returns>
				protected bool UpdateDataSet(System.Data.OleDb.OleDbDataAdapter oda, DataTable dt)
				{
					try
					{
						// Same steps as DBBaseCtrl.UpdateDataSet except that failures are rethrown
						// instead of shown; no changes gives true, and a null change set or row
						// errors give false.
						if (dt.DataSet.HasChanges())
						{
							System.Data.DataTable dtTable = dt.GetChanges();
							if (dtTable == null)
							{
								return false;
							}

							if (dtTable.HasErrors)
							{
								return false;
							}

							// All four adapter commands must already exist on oda, otherwise
							// NullReferenceException is thrown and rethrown.
							System.Data.OleDb.OleDbConnection odc = this.GetConnection();
							oda.SelectCommand.Connection = odc;
							oda.UpdateCommand.Connection = odc;
							oda.DeleteCommand.Connection = odc;
							oda.InsertCommand.Connection = odc;

							oda.Update(dtTable);
							oda.Fill(dtTable);
							// Resets the original table's row states so the saved edits are not
							// seen as pending again.
							dt.AcceptChanges();
						}
					}
					catch (System.Exception e)
					{
						throw e;
					}

					return true;
				}

				/// <summary>
				/// データベースから取得するためのデータセットを返す
				/// </summary>
				/// <returns></returns>
				public DataSet GetDataSet()
				{
					// Returns a new, empty DataSet with no tables; nothing is read from the
					// database.
					DataSet dt = new DataSet();
					return dt;
				}

				/// <summary>
				/// SQLクエリーに基づきデータベースからデータセットを返す
				/// </summary>
				/// <param name="query"></param>
				/// <returns></returns>
				public DataSet GetDataSet(DBSelectQuery query)
				{
					DataSet ds = new DataSet();

					try
					{
						System.Data.OleDb.OleDbConnection odc = this.GetConnection();
						odc.Open();
						// The SQL comes from query.GetSelectQuery, which joins the query's field,
						// table, condition and order lists.
						System.Data.OleDb.OleDbDataAdapter oda = new System.Data.OleDb.OleDbDataAdapter(query.GetSelectQuery(), odc);
								
						try
						{
							oda.SelectCommand.ExecuteNonQuery();
							// Rows go into a table named by query.Name, which Fill creates in the
							// new DataSet.
							oda.Fill(ds, query.Name);
						}
						catch (System.Data.OleDb.OleDbException exc)
						{
							throw exc;
						}
						catch (System.Exception exc)
						{
							throw exc;
						}
						finally
						{
							oda.SelectCommand.Connection = null;
							odc.Close();
						}
					}
					catch (System.Exception ex)
					{
						this.SetException(ex);
						throw ex;
					}
					return ds;
				}
				
				/// <summary>
				/// SQLクエリーに基づきデータベースから取得したデータセットを返す
				/// </summary>
				/// <param name="query"></param>
				/// <returns></returns>
				public bool GetDataSet(DataSet ds, DBSelectQuery query)
				{
					try
					{
						System.Data.OleDb.OleDbConnection odc = this.GetConnection();
						odc.Open();
						System.Data.OleDb.OleDbDataAdapter oda = new System.Data.OleDb.OleDbDataAdapter(query.GetSelectQuery(), odc);
								
						try
						{
							oda.SelectCommand.ExecuteNonQuery();
							// Fill adds a table named query.Name to ds if none exists; if one
							// exists, rows are added to it.
							oda.Fill(ds, query.Name);
						}
						catch (System.Data.OleDb.OleDbException exc)
						{
							throw exc;
						}
						catch (System.Exception exc)
						{
							throw exc;
						}
						finally
						{
							oda.SelectCommand.Connection = null;
							odc.Close();
						}
					}
					catch (System.Exception ex)
					{
						this.SetException(ex);
						throw ex;
					}
					return true;
				}
				
				/// <summary>
				/// DBUpdateQueryに基づきデータベースを更新する
				/// テーブル名指定は無視される
				/// </summary>
				/// <param name="ds"></param>
				/// <param name="query"></param>
				/// <returns></returns>
				public bool UpdateDataSet(DataSet ds, DBUpdateQuery query)
				{
					// The table is looked up by query.Name; if ds has no such table, a null table
					// is passed on and the dt.DataSet access throws NullReferenceException.
					return this.UpdateDataSet(ds.Tables[query.Name], query);
				}

				/// <summary>
				/// DBUpdateQueryに基づきデータベースを更新する
				/// テーブル名指定は無視される
				/// </summary>
				/// <param name="dt"></param>
				/// <param name="query"></param>
				/// <returns></returns>
				public bool UpdateDataSet(DataTable dt, DBUpdateQuery query)
				{
					// Wraps the single query in a set so the set-based overload does the work.
					return this.UpdateDataSet(dt, new DBQuerySet(query));
				}

				/// <summary>
				/// DBQuerySetに基づきデータベースを更新する
				/// テーブル名指定はQuerySetのテーブル名が優先される
				/// </summary>
				/// <param name="ds"></param>
				/// <param name="querys"></param>
				/// <returns></returns>
				public bool UpdateDataSet(DataSet ds, DBQuerySet querys)
				{
					// Uses the set's name to pick the table, which may differ from the names of
					// the queries inside it.
					return this.UpdateDataSet(ds.Tables[querys.Name], querys);
				}

				/// <summary>
				/// DBQuerySetに基づきデータベースを更新する
				/// テーブル名指定はQuerySetのテーブル名が優先される
				/// </summary>
				/// <param name="dt"></param>
				/// <param name="querys"></param>
				/// <returns></returns>
				public bool UpdateDataSet(DataTable dt, DBQuerySet querys)
				{
					// A table outside any DataSet throws NullReferenceException here. No pending
					// changes returns true without touching the database.
					if (dt.DataSet.HasChanges())
					{
						// Iterating this copy gives each changed row once, carrying its Added,
						// Modified or Deleted state.
						System.Data.DataTable dtTable = dt.GetChanges();
						if (dtTable == null)
						{
							return false;
						}

						if (dtTable.HasErrors)
						{
							return false;
						}

						// 変更されたデータを反映する。
						try
						{
							System.Data.OleDb.OleDbConnection odc = this.GetConnection();
							// Opened once and shared by every command run for every row, so all
							// changes go over one connection.
							odc.Open();

							// For each changed row, every query in the set runs in turn, so one
							// row can write to several tables.
							foreach ( DataRow row in dtTable.Rows )
							{
								System.Data.OleDb.OleDbCommand odcom;

								//
								// DBUpdateQueryの処理
								//
								foreach ( DBQuery editQueryBef in querys.GetQuerys() )
								{
									//
									// DBUpdateQueryに変換
									//
									DBUpdateQuery editQuery = (DBUpdateQuery)editQueryBef;
									// A new command per row and query, so parameters from one
									// statement never carry over to the next.
									odcom = new System.Data.OleDb.OleDbCommand("", odc);

									//
									// QueryのセットとrowStateにあわせた処理
									//
									System.Data.OleDb.OleDbParameterCollection odParams = odcom.Parameters;
									// The row state picks the statement: Added gives INSERT,
									// Modified UPDATE, Deleted DELETE; any other state skips this
									// query.
									if (row.RowState == DataRowState.Added)
									{
										odcom.CommandText = editQuery.GetInsertQuery();
									}
									else if (row.RowState == DataRowState.Modified)
									{
										odcom.CommandText = editQuery.GetUpdateQuery();
									}
									else if (row.RowState == DataRowState.Deleted)
									{
										odcom.CommandText = editQuery.GetDeleteQuery();
									}
									else
									{
										// 変更なしだったら飛ばす。
										continue;											
									}
							
									//
									// パラメータを処理する
									//
									{
										// The parameter list is the query's field list, added in
										// order. For UPDATE text the SET placeholders come before
										// the WHERE ones, matching the order of these lists.
										ArrayList list = editQuery.GetParams();
										foreach (string key in list)
										{
											// A deleted row has no current version, and reading
											// row[key] would throw
											// DeletedRowInaccessibleException, so the original
											// values are used.
											if (row.RowState == DataRowState.Deleted)
											{
												// 削除された場合は、テーブルから値を取得する
												odParams.Add(new System.Data.OleDb.OleDbParameter(key, row[key, DataRowVersion.Original]));
											}
											else
											{
												odParams.Add(
													new System.Data.OleDb.OleDbParameter(key, row[key] ));
											}
										}
									}

									// For UPDATE and DELETE, the condition columns are bound after
									// the field values, in the order of the WHERE list.
									if (row.RowState != DataRowState.Added)
									{
										//
										// 削除と編集の場合は、Where句も必要となる。
										//
										ArrayList list = editQuery.GetWheres();
										foreach (string key in list)
										{
											// Whereは常にオリジナルを使用する
											odParams.Add(
												new System.Data.OleDb.OleDbParameter(key, row[key, DataRowVersion.Original] ));
										}
									}

									//
									// 更新を行う
									//
									odcom.ExecuteNonQuery();
								}
							}

							// Runs only after every command succeeded; if any command throws, the
							// table keeps its pending changes. Commands already executed are not
							// undone, because no transaction is used.
							dt.AcceptChanges();
						}
						catch (System.Exception ex)
						{
							this.SetException(ex);
							throw ex;
						}
						finally
						{
							// Here odc means the class field, since the local declared in the try
							// is not in scope. It is the connection opened above only while
							// GetConnection returns that field.
							odc.Close();
						}
					}
					return true;

				}

				/// <summary>
				/// 型変換
				/// </summary>
				/// <param name="col"></param>
				/// <returns></returns>
				private OleDbType ConvertOleDbType(DataColumn col)
				{
					// Returns VarChar for every column, whatever its type.
					return OleDbType.VarChar;
				}
			}
		}
		namespace FlexGrid
		{
			using System;
			using System.Drawing;
			using System.Collections;
			using System.ComponentModel;
			using System.Windows.Forms;
			using System.Data;

			using C1.Win.C1FlexGrid;

			/// <summary>
			/// C1FlexGrid(clieverFlexGrid)用のフレックスグリッド
			/// ユーザコントロール
			/// </summary>
			public class FlexGrid : C1.Win.C1FlexGrid.C1FlexGrid
			{
				/// <summary>
				/// Designer container created in InitializeComponent and released in Dispose; the
				/// grid adds nothing else to its base class.
				/// </summary>
				private System.ComponentModel.Container components = null;

				public FlexGrid()
				{
					// この呼び出しは Windows.Forms フォーム デザイナで必要です。
					InitializeComponent();
				}

				/// <summary>
				/// 使用されているリソースに後処理を実行します。
				/// </summary>
				protected override void Dispose( bool disposing )
				{
					if( disposing )
					{
						if(components != null)
						{
							components.Dispose();
						}
					}
					base.Dispose( disposing );
				}

				#region コンポーネント デザイナで生成されたコード 
				/// <summary> 
				/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
				/// コード エディタで変更しないでください。
				/// </summary>
				private void InitializeComponent()
				{
					this.components = new System.ComponentModel.Container();
				}
				#endregion
			}
		}
		namespace DB
		{
			using System;
			using System.Data;
			using System.Collections;
			using System.Text;

			/// DBに問い合わる場合に使用する抽象クラス
			public abstract class DBQuery
			{
				/// <summary>
				/// Fragment lists for the field, WHERE, ORDER BY and FROM parts. Init creates them,
				/// and every builder method reads them.
				/// </summary>
				protected ArrayList aryParam;
				protected ArrayList aryWhere;
				protected ArrayList aryOrder;
				protected ArrayList aryFrom;

				/// <summary>
				/// 値を取得 Set内の構文
				/// </summary>
				/// <returns></returns>
				public ArrayList GetParams()
				{
					// Returns the list itself, not a copy, so changes by the caller change the
					// query.
					return aryParam;
				}

				/// <summary>
				/// 値を取得 ウエア内の構文
				/// </summary>
				/// <returns></returns>
				public ArrayList GetWheres()
				{
					return aryWhere;

				}

				/// <summary>
				/// Name of the query; DBManager uses it as the DataSet table name for loads and
				/// updates.
				/// </summary>
				private string strQueryName;

				/// <summary>
				/// 初期化。Fromのみ。
				/// </summary>
				public DBQuery()
				{
					// Queries built without a name are called "query", so several unnamed queries
					// filled into one DataSet share one table.
					this.strQueryName = "query";
					Init();
				}

				/// <summary>
				/// 初期化。欠け数。
				/// </summary>
				/// <param name="name"></param>
				public DBQuery(string name)
				{
					this.strQueryName = name;
					Init();
				}

				/// <summary>
				/// 初期化。全項目初期化
				/// </summary>
				public void Init()
				{
					// Recreating the lists drops every fragment; the Clear method empties the
					// existing lists instead.
					aryParam = new ArrayList();
					aryWhere = new ArrayList();
					aryOrder = new ArrayList();
					aryFrom = new ArrayList();
				}

				/// <summary>
				/// セレクトクエリー取得
				/// </summary>
				/// <returns></returns>
				public string GetSelectQuery()
				{
					// Example: after AddFrom("emp"), AddWhere("id = 1") and AddOrder("name") this
					// returns "SELECT * FROM EMP WHERE id = 1 ORDER BY NAME".
					string query = "";
					string paramStr = GetParamString();
					string whereStr = GetWhereString();
					string orderStr = GetOrderString();
					string fromStr = GetFromString();

					if (paramStr == "")
					{
						// With no fields given, all columns are selected.
						paramStr = "*";
					}

					// An empty FROM list gives "SELECT * FROM " with nothing after it.
					query = "SELECT " + paramStr + " FROM " + fromStr;

					if (whereStr != "")
					{
						query = query + " WHERE " + whereStr;
					}
					if (orderStr != "")
					{
						query = query + " ORDER BY " + orderStr;
					}
					return query;
				}


				/// <summary>
				/// セレクトクエリー取得。オーダーは無視される
				/// </summary>
				/// <returns></returns>
				public string GetNoOrderQuery()
				{
					string query = "";
					string paramStr = GetParamString();
					string whereStr = GetWhereString();
					string fromStr = GetFromString();

					if (paramStr == "")
					{
						paramStr = "*";
					}

					query = "SELECT " + paramStr + " FROM " + fromStr;

					if (whereStr != "")
					{
						query = query + " WHERE " + whereStr;
					}
					return query;
				}

				/// <summary>
				/// 行数取得クエリー。
				/// </summary>
				/// <returns></returns>
				public string GetCountQuery()
				{
					string query = "";
					string whereStr = GetWhereString();
					string fromStr = GetFromString();

					// Example: FROM "EMP" and WHERE "id = 1" give "SELECT COUNT(*) AS COUNT FROM
					// (SELECT 1 FROM EMP WHERE id = 1)"; ORDER BY is left out.
					query = "SELECT COUNT(*) AS COUNT FROM (SELECT 1 FROM " + fromStr;

					if (whereStr != "")
					{
						query = query + " WHERE " + whereStr;
					}
					query += ")";
					return query;
				}

				/// <summary>
				/// 値の取得。区切りで結合される
				/// </summary>
				/// <returns></returns>
				public string GetParamString()
				{
					return GetString(aryParam);
				}

				/// <summary>
				/// オーダーの取得。区切りで結合される
				/// </summary>
				/// <returns></returns>
				public string GetOrderString()
				{
					return GetString(aryOrder);
				}

				/// <summary>
				/// ウエアの取得。区切りで結合される
				/// </summary>
				/// <returns></returns>
				public string GetWhereString()
				{
					// Conditions are joined with AND, so AddWhere("a = 1") and AddWhere("b = 2")
					// give "a = 1 AND b = 2".
					StringBuilder sb = new StringBuilder();

					foreach (string str in aryWhere)
					{
						string value = str;
						// Null or empty entries are skipped, so they never leave a dangling AND.
						if (value == null || value == "")
						{
							continue;
						}
						if (sb.Length != 0)
						{
							sb.Append(" AND ");
						}
						sb.Append(value.Trim());
					}
					return sb.ToString().Trim();
				}

				/// <summary>
				/// テーブル名称の取得。区切りで結合される
				/// </summary>
				/// <returns></returns>
				public string GetFromString()
				{
					return GetString(aryFrom);
				}

				/// <summary>
				/// 引数のリストを区切って結合する
				/// </summary>
				/// <param name="list"></param>
				/// <returns></returns>
				public string GetString(ArrayList list)
				{
					StringBuilder sb = new StringBuilder();

					// Every element must be a string; any other type throws InvalidCastException
					// in the foreach.
					foreach (string str in list)
					{
						string value = str;
						if (value == null || value == "")
						{
							continue;
						}
						if (sb.Length != 0)
						{
							sb.Append(", ");
						}
						sb.Append(value.Trim());
					}
					return sb.ToString().Trim();
				}

				//************************追加関数************************


				/// <summary>
				/// DBの補助関数
				/// 配列に，区切りでくぎって追加
				/// </summary>
				/// <param name="list"></param>
				/// <param name="val"></param>
				private void AddValues(ArrayList list, string val)
				{
					string value = val;
					// Splits at every comma, including commas inside function calls.
					// "SUBSTR(a,1,2)" becomes three entries that GetString joins back as
					// "SUBSTR(A, 1, 2)".
					string[] arr = value.Split(',');

					foreach (string cstr in arr)
					{
						// Each piece is trimmed and upper-cased. Quoted text is upper-cased too,
						// so AddParamStr("**", "abc") stores 'ABC'.
						string str = cstr.Trim().ToUpper();
						list.Add(str);
					}
				}

				/// <summary>
				/// From句の追加。複数指定可能。
				/// </summary>
				/// <param name="val"></param>
				public void AddFrom(string val)
				{
					this.AddValues(aryFrom, val);
				}


				/// <summary>
				/// 予約語が指定された引数を
				/// 文字列として引数に追加する
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="str">置き換える文字列</param>
				public void AddFromStr(string val, string str)
				{
					// A null, empty or "**" value adds nothing, so an unfilled search field drops
					// this part instead of inserting an empty value.
					if (str != null && str != "" && str != "**")
					{
						// Replaces every "**" with the value, doubling its single quotes but
						// adding no quotes around it.
						val = val.Replace("**", this.DBStr(str));
						this.AddValues(aryFrom, val);
					}
				}

				/// <summary>
				/// 予約語が指定された引数を
				/// 数値として引数に追加する
				/// </summary>
				/// <param name="val"></param>
				/// <param name="num"></param>
				public void AddFromNum(string val, int num)
				{
					// Number overloads always add, with no empty-value check; ToString of an int
					// gives plain digits and a minus sign.
					val = val.Replace("**", System.Convert.ToString(num));
					this.AddValues(aryFrom, val);
				}

				/// <summary>
				/// From句の追加。一つのみ指定可能。
				/// </summary>
				/// <param name="value"></param>
				public void SetFrom(string value)
				{
					// Replaces all earlier FROM entries; because of the comma split, one call can
					// still add several tables.
					ClearFrom();
					AddFrom(value);
				}

				/// <summary>
				/// From句の削除。
				/// </summary>
				public void ClearFrom()
				{
					aryFrom.Clear();
				}

				/// <summary>
				/// パラメータ句の追加。複数指定可能
				/// </summary>
				/// <param name="value"></param>
				public void AddParam(string value)
				{
					AddValues(aryParam, value);
				}

				/// <summary>
				/// 予約語置換が可能な引数追加機能。テーブル名。
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="str">置き換える文字列</param>
				public void AddParamStr(string val, string str)
				{
					if (str != null && str != "" && str != "**")
					{
						// Replaces "**" with the value in single quotes, quotes inside doubled.
						// The value then goes through the comma split and upper-casing like any
						// field.
						val = val.Replace("**", "'" + this.DBStr(str) + "'");
						this.AddValues(aryParam, val);
					}
				}

				/// <summary>
				/// 予約語置換が可能な引数追加機能。テーブル名。
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="num">置き換える数値</param>
				public void AddParamNum(string val, int num)
				{
					val = val.Replace("**", System.Convert.ToString(num));
					this.AddValues(aryParam, val);
				}

				/// <summary>
				/// パラメータの追加。一つのみ指定可能。
				/// </summary>
				/// <param name="value"></param>
				public void SetParam(string val)
				{
					ClearParam();
					AddParam(val);
				}

				/// <summary>
				/// パラメータクリア
				/// </summary>
				public void ClearParam()
				{
					aryParam.Clear();
				}
				/// <summary>
				/// Where句の追加。複数指定可能
				/// </summary>
				/// <param name="value"></param>
				public void AddWhere(string val)
				{
					// Stored as given: neither split at commas nor upper-cased, unlike the other
					// lists.
					aryWhere.Add(val);
				}

				/// <summary>
				/// Where句の設定。1行のみ。Array内はクリアされる。
				/// </summary>
				/// <param name="value"></param>
				public void SetWhere(string val)
				{
					ClearWhere();
					AddWhere(val);
				}

				/// <summary>
				/// Where句のクリア
				/// </summary>
				public void ClearWhere()
				{
					aryWhere.Clear();
				}

				/// <summary>
				/// オーダー句の追加。複数指定可能
				/// </summary>
				/// <param name="value"></param>
				public void AddOrder(string val)
				{
					AddValues(aryOrder, val);
				}

				/// <summary>
				/// オーダー句の設定。1行のみ。Array内はクリアされる。
				/// </summary>
				/// <param name="value"></param>
				public void SetOrder(string val)
				{
					ClearOrder();
					AddOrder(val);
				}
				/// <summary>
				/// オーダーのクリア
				/// </summary>
				public void ClearOrder()
				{
					aryOrder.Clear();
				}

				/// <summary>
				/// 追加された引数を全て削除
				/// </summary>
				public void Clear()
				{
					ClearFrom();
					ClearParam();
					ClearWhere();
					ClearOrder();
				}

				/// <summary>
				/// 引数で渡されたクエリーを返す
				/// </summary>
				/// <param name="query">設定するクエリー文</param>
				/// <returns>引数で渡されたクエリー文</returns>
				public string SetQuery(string query)
				{
					// Returns its argument unchanged; nothing is stored in the query.
					return query;
				}

				/// <summary>
				/// 予約語が指定された引数を
				/// 文字列として引数に追加する
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="str">置き換える文字列</param>
				public void AddWhere(string val, string str)
				{
					if (str != null && str != "" && str != "**")
					{
						// The value is inserted without surrounding quotes, so this suits numeric
						// columns or text that already contains its quotes.
						val = val.Replace("**", this.DBStr(str));
						this.AddWhere(val);
					}
				}

				/// <summary>
				/// 予約語が指定された引数を
				/// 文字列として引数に追加する
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="str">置き換える文字列</param>
				public void AddWhereStr(string val, string str)
				{
					if (str != null && str != "" && str != "**")
					{
						// Example: AddWhereStr("name = **", "O'Neil") adds "name = 'O''Neil'".
						val = val.Replace("**", "'" + this.DBStr(str) + "'");
						this.AddWhere(val);
					}
				}

				/// <summary>
				/// 予約語が指定された引数を
				/// 曖昧検索文字列として引数に追加する
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="str">置き換える文字列</param>
				public void AddWhereLikeStr(string val, string str)
				{
					if (str != null && str != "" && str != "**")
					{
						// Wraps the value in % on both sides for a LIKE match, so "ab" becomes
						// '%ab%'.
						val = val.Replace("**", "'%" + this.DBStr(str) + "%'");
						this.AddWhere(val);
					}
				}

				/// <summary>
				/// 予約語が指定された引数を
				/// 数値として引数に追加する
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="num">置き換える数値</param>
				public void AddWhere(string val, int num)
				{
					val = val.Replace("**", System.Convert.ToString(num));
					this.AddWhere(val);
				}

				/// <summary>
				/// 予約語が指定された引数を
				/// 日付として引数に追加する(Access使用時に)
				/// </summary>
				/// <param name="val">追加する文字列、 *を予約文字とする</param>
				/// <param name="str">置き換える文字列</param>
				public void AddWhereDate(string val, string str)
				{
					if (str != null && str != "" && str != "**")
					{
						// The value is inserted between # signs, the form Access uses for date
						// literals.
						val = val.Replace("**", "#" + this.DBStr(str) + "#");
						this.AddWhere(val);
					}
				}

				/// <summary>
				/// シングルクオートをエスケープする。
				/// </summary>
				/// <param name="str">エスケープしたい文字列を指定する</param>
				/// <returns>エスケープ後の文字列を返す</returns>
				public string DBStr(string str)
				{
					// Null becomes an empty string; each single quote becomes two, so "it's"
					// becomes "it''s".
					if (str == null) return "";
					return str.Replace("'", "''");
				}
			  
				/// <summary>
				/// 本クエリーの名称の取得／設定
				/// </summary>
				public string Name
				{
					get {return this.strQueryName;}
					set {this.strQueryName = value;}
				}
			}

			/// <summary>
			/// DB更新クエリークラス
			/// </summary>
			public class DBUpdateQuery : DBQuery
			{
				/// <summary>
				/// Calls the parameterless base constructor implicitly, so the name is "query" and
				/// the lists are created.
				/// </summary>
				public DBUpdateQuery()
				{}

				/// <summary>
				/// コンストラクタ
				/// </summary>
				/// <param name="from"></param>
				public DBUpdateQuery(string name) : base(name) {}

				/// <summary>
				///  3つの引数があるコンストラクタ
				/// </summary>
				/// <param name="from"></param>
				/// <param name="where"></param>
				/// <param name="param"></param>
				public DBUpdateQuery(string from, string where, string param)
				{
					// Name keeps from exactly as given, while the FROM list holds it trimmed and
					// upper-cased. DataSet table lookups use Name, the generated SQL uses the
					// list.
					this.Name = from;
					// Example: ("emp", "id", "name, age") gives FROM [EMP], WHERE ["id"] and
					// fields [NAME, AGE]. The where text is one column name, not split.
					this.SetFrom(from);
					this.SetWhere(where);
					this.SetParam(param);

				}

				/// <summary>
				/// アップデート文の取得。
				/// </summary>
				/// <returns></returns>
				public string GetUpdateQuery()
				{
					string query = "";
					string paramStr = GetUpdateParamString();
					string whereStr = GetWhereString();
					string fromStr = GetFromString();

					if (paramStr == "")
					{
						paramStr = "*";
					}

					// With the example fields this gives "UPDATE EMP SET NAME = @NAME, AGE = @AGE
					// WHERE id = @id". GetWhereString here is this class's version, not the base
					// one.
					query = "UPDATE " + fromStr + " SET " + paramStr;

					if (whereStr != "")
					{
						query = query + " WHERE " + whereStr;
					}
					return query;
				}


				/// <summary>
				/// インサート文の取得。
				/// SetParamで指定したカラムを
				/// @付きのパラメータとして使用する。
				/// </summary>
				/// <returns></returns>
				public string GetInsertQuery()
				{
					string query = "";
					string paramStr = GetInsertParamString();
					string fromStr = GetFromString();

					if (paramStr == "")
					{
						paramStr = "*";
					}

					// GetInsertParamString always returns "(...) VALUES(...)", so the example
					// gives "INSERT INTO EMP(NAME, AGE) VALUES(@NAME, @AGE)".
					query = "INSERT INTO " + fromStr + paramStr;
					return query;
				}

				/// <summary>
				/// 削除文の取得
				/// </summary>
				/// <returns></returns>
				public string GetDeleteQuery()
				{
					string query = "";
					string whereStr = GetWhereString();
					string fromStr = GetFromString();

					// With the example this gives "DELETE FROM EMP WHERE id = @id"; an empty WHERE
					// list gives a DELETE with no condition.
					query = "DELETE FROM " + fromStr;

					if (whereStr != "")
					{
						query = query + " WHERE " + whereStr;
					}
					return query;
				}

				/// <summary>
				/// where文の@つき出力
				/// </summary>
				/// <returns></returns>
				public string GetWhereString()
				{
					// Hides the base method without being virtual, so GetSelectQuery,
					// GetNoOrderQuery and GetCountQuery still use the base version even on a
					// DBUpdateQuery.
					StringBuilder sb = new StringBuilder();

					foreach (string str in aryWhere)
					{
						string value = str;
						if (value == null || value == "")
						{
							continue;
						}
						if (sb.Length != 0)
						{
							sb.Append(" AND ");
						}
						// Each WHERE entry is read as one column name and becomes "column =
						// @column"; the parameter name matches the row column that UpdateDataSet
						// binds to it.
						sb.Append(value.Trim() + " = @" + value.Trim());
					}
					return sb.ToString().Trim();
				}

				/// <summary>
				/// 更新文用のパラメータの取得。
				/// </summary>
				/// <returns></returns>
				public string GetUpdateParamString()
				{
					StringBuilder sb = new StringBuilder();

					foreach (string str in aryParam)
					{
						string value = str;
						if (value == null || value == "")
						{
							continue;
						}
						if (sb.Length != 0)
						{
							sb.Append(", ");
						}
						// Each field becomes "COLUMN = @COLUMN", joined with commas, in the order
						// later used for parameter binding.
						sb.Append(value.Trim() + " = @" + value.Trim());
					}
					return sb.ToString().Trim();
				}

				/// <summary>
				/// インサート文用のパラメータの取得。
				/// </summary>
				/// <returns></returns>
				public string GetInsertParamString()
				{
					StringBuilder sb = new StringBuilder();

					foreach (string str in aryParam)
					{
						string value = str;
						if (value == null || value == "")
						{
							continue;
						}
						if (sb.Length != 0)
						{
							sb.Append(", ");
						}
						sb.Append("@" + value.Trim());
					}
					// The column list comes from the base GetParamString and the placeholders from
					// the same list, so both have the same count and order.
					return "(" + GetParamString() + ") VALUES(" + sb.ToString().Trim() + ")" ;
				}
			}

			/// <summary>
			/// データベースのデータセットにあるデータへのアクセスをサポートする
			/// </summary>
			public class DBData
			{
				/// <summary>
				/// Row every accessor reads or writes; it is null until SetData runs, and accessors
				/// then throw NullReferenceException.
				/// </summary>
				private DataRow row;

				/// <summary>
				/// コンストラクタ
				/// </summary>
				public DBData()
				{
				}

				/// <summary>
				/// コンストラクタ
				/// </summary>
				/// <param name="row"></param>
				public DBData(DataRow row)
				{
					this.SetData(row);
				}

				/// <summary>
				/// データ行のセット
				/// </summary>
				/// <param name="row"></param>
				public void SetData(DataRow row)
				{
					this.row = row;
				}

				/// <summary>
				/// データ項目の削除
				/// </summary>
				public void Delete()
				{
					// For a row that was added and not yet accepted, Delete removes it from the
					// table; otherwise it is marked Deleted and removed by the next save.
					row.Delete();
				}

				/// <summary>
				/// 項目にnullのセット
				/// </summary>
				/// <param name="name"></param>
				public void SetNull(string name)
				{
					// DBNull.Value is how a DataRow stores a database null; assigning C# null does
					// not do that.
					row[name] = System.DBNull.Value;
				}

				/// <summary>
				/// 項目に文字列のセット
				/// </summary>
				/// <param name="name"></param>
				/// <param name="value"></param>
				public void SetString(string name, string value)
				{
					row[name] = value;
				}

				/// <summary>
				/// 項目に整数のセット
				/// </summary>
				/// <param name="name"></param>
				/// <param name="value"></param>
				public void SetInteger(string name, int value)
				{
					row[name] = value;
				}

				/// <summary>
				/// 項目に日付のセット(日付型でない場合はERR)
				/// </summary>
				/// <param name="name"></param>
				/// <param name="value"></param>
				public void SetDateTime(string name, System.DateTime value)
				{
					row[name] = value;
				}

				/// <summary>
				/// 項目がNULLか確認
				/// </summary>
				/// <param name="name"></param>
				/// <returns></returns>
				public bool IsNull(string name)
				{
					return row.IsNull(name);
				}

				/// <summary>
				/// 指定があれば、文字列で返す
				/// </summary>
				/// <param name="name"></param>
				/// <returns></returns>
				public string GetString(string name)
				{
					// Convert.ToString of DBNull returns an empty string, so a null column reads
					// as "".
					return System.Convert.ToString(row[name]);
				}

				/// <summary>
				/// 指定した場合は、整数で返す
				/// </summary>
				/// <param name="name"></param>
				/// <returns></returns>
				public int GetInteger(string name)
				{
					// A DBNull column makes Convert.ToInt32 throw InvalidCastException, so check
					// IsNull first; the same holds for GetDateTime.
					return System.Convert.ToInt32(row[name]);
				}

				/// <summary>
				/// 指定した場合は、日付で返す
				/// </summary>
				/// <param name="name"></param>
				/// <returns></returns>
				public System.DateTime GetDateTime(string name)
				{
					return System.Convert.ToDateTime(row[name]);
				}
			}
		}
		namespace Sound
		{
			using System;
			using System.Runtime.InteropServices;

			/// <summary>
			/// Summary description for PlaySound.
			/// </summary>
			public class JsSound
			{
				/// <summary>
				/// Flags are combined with bitwise OR, for example SND_ASYNC | SND_LOOP = 0x0009
				/// for looping background play. The string overload takes a file name, the byte[]
				/// overload in-memory data with SND_MEMORY.
				/// </summary>
				public const int SND_SYNC = 0x0000;
				public const int SND_ASYNC = 0x0001;
				public const int SND_MEMORY = 0x0004;
				public const int SND_LOOP = 0x0008;
				public const int SND_NOSTOP = 0x0010;
				public const int SND_NOWAIT = 0x00002000;

				// sound は Win32 SDK の sound.h ヘッダに記載されているもの。
				// dwFlags は winmm.lib より LINK するのならば、mmsystem.h でも可。
				
				// 3 番目の引数 dwFlags には、以下のフラグを組み合わせて指定可能。
				// SND_SYNC : サウンドの再生が終わるまで、制御を戻さない。
				// SND_ASYNC : サウンドの再生をバックグラウンド再生する。(こちらを使用すると良いかも)
				// SND_LOOP : サウンドを繰り返し再生する。 SND_ASYNC と合わせて指定する。
				// SND_MEMORY : pszSound にメモリ映像ファイルを指定する。
				// SND_NOSTOP : 他のサウンド再生中は待つ。
				// SND_NOWAIT : 他のサウンド再生中は待たない。

				// またPlaySoundの第1引数は2種類用意されている。
				// pszSoundが文字列の場合はファイルを指定して再生する。こちらは第3引数に
				// SND_ASYNCを指定するといい。(サウンドを止める事が可能)
				// pszSoundのデータがバイト配列の場合には、直接データを再生する。
				// こちらでは、音の途中で止まるなど完全でない事が多い。

				
				//サウンドファイルを再生
				[DllImport("winmm.dll")]
				public static extern int PlaySound(
					[MarshalAs(UnmanagedType.LPStr)]string pszSound,
					int hModule,
					int dwFlags
				);

				//サウンドデータを直接再生
				[DllImport("winmm.dll")]
				public static extern int PlaySound(
					[MarshalAs(UnmanagedType.LPArray)]byte[] pszSound,
					int hModule,
					int dwFlags
				);
			}
		}
		namespace DB
		{
			using System;
			using System.Data;
			using System.Collections;
			using System.Text;

			/// <summary>
			/// 参照Queryを扱うためのクラス
			/// </summary>
			public class DBSelectQuery : DBQuery
			{
				public DBSelectQuery()
				{}

				/// <summary>
				/// コンストラクタ
				/// </summary>
				/// <param name="from"></param>
				public DBSelectQuery(string name) : base(name) {}
			}

			/// <summary>
			/// 更新クエリーセットを保持する
			/// </summary>
			public class DBQuerySet
			{
				/// <summary>
				/// Queries in the order they were added; DBManager.UpdateDataSet runs them in this
				/// order for each row.
				/// </summary>
				private ArrayList aryQuery;

				/// <summary>
				/// 初期化
				/// </summary>
				public DBQuerySet()
				{
					aryQuery = new ArrayList();
				}

				/// <summary>
				/// 名称指定オーバーロード
				/// </summary>
				/// <param name="name"></param>
				public DBQuerySet(string name) : this()
				{
					this.Name = name;
				}

				/// <summary>
				/// 初期化
				/// </summary>
				/// <param name="query"></param>
				public DBQuerySet(DBQuery query) : this()
				{
					// The set takes the query's name, so the table chosen by
					// UpdateDataSet(DataSet, DBQuerySet) is the query's. A null query throws here
					// before AddQuery can skip it.
					this.Name = query.Name;
					this.AddQuery(query);
				}

				/// <summary>
				/// クエリーの追加
				/// </summary>
				/// <param name="query"></param>
				public void AddQuery(DBQuery query)
				{
					// Null queries are ignored rather than stored.
					if (query == null)
					{
						return;
					}
					aryQuery.Add(query);
				}

				/// <summary>
				/// クエリーの取得
				/// </summary>
				/// <returns></returns>
				public DBQuery[] GetQuerys()
				{
					// Copies into a new array, so changing the array does not change the set.
					return (DBQuery[])aryQuery.ToArray(typeof(DBQuery));
				}

				/// <summary>
				/// クエリーの取得
				/// </summary>
				/// <returns></returns>
				public DBUpdateQuery[] GetUpdateQuerys()
				{
					// Throws InvalidCastException if the set holds any query that is not a
					// DBUpdateQuery, such as a DBSelectQuery.
					return (DBUpdateQuery[])aryQuery.ToArray(typeof(DBUpdateQuery));
				}

				private string strQueryName;
				/// <summary>
				/// クエリーの名称取得／設定
				/// </summary>
				public string Name
				{
					get {return this.strQueryName;}
					set {this.strQueryName = value;}
				}
			}

			/// <summary>
			/// データテーブルを表します。
			/// </summary>
			public class DBTable : DataTable
			{
				/// <summary>
				/// Adds nothing to DataTable.
				/// </summary>
				public DBTable() {}
			}
		}
	}
}
