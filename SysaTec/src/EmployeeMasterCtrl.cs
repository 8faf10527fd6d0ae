/*
 * Lets an operator look up, create, edit and delete employee rows in the shared T社員マスタ table of
 * the SysaTecData dataset, and link a FeliCa card to an employee. Pressing Enter in the code box
 * or using the search dialog finds the matching row, wraps it in dataEmployee, fills the fields
 * and switches to update mode. The New button switches to new mode with empty fields. Register and
 * Delete validate the input, change the in-memory table, and push it to the database with
 * DBManager.UpdateDataSet before returning to idle mode. Card reading starts polling with this
 * control's window handle as the callback target, and WndProc receives the result. Every edit sets
 * the parent form's EmployeeMasterChanged flag, and each completed action clears it again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

using Elrorex.Common.Sound;
using Elrorex.Common.DB;

using Felica;


namespace SysaTec {
    /// <summary>
    /// EmployeeMasterCtrl の概要の説明です。
    /// </summary>
    public class EmployeeMasterCtrl : System.Windows.Forms.UserControl {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtEmployeeCode;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtNameKana;
        private System.Windows.Forms.ComboBox cmbGroup;
        private System.Windows.Forms.TextBox txtFelicaID;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCancel;

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Chooses which controls SetDisplayMode enables. The current mode is later read back from
        /// lblMode.Text ("新規" or "更新"), not from this enum, so the label texts and every comparison
        /// against them must stay in step.
        /// </summary>
        private enum DisplayMode {
            None,
            Update,
            New
        }

        /// <summary>
        /// Shared application data from SysaTecData.GetInstance(). It holds the dataset, connection
        /// string, sound files, FeliCa switch and polling settings used throughout.
        /// </summary>
        private SysaTecData dataCommon;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Button btnFelicaRead;
        /// <summary>
        /// Wrapper over the employee row being edited. FindData sets it in update mode,
        /// btnUpdate_Click sets it to a freshly added row in new mode, and it goes back to null
        /// after register, delete or cancel.
        /// </summary>
        private DBData dataEmployee;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbHoldType;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnFelicaDelete;
        /// <summary>
        /// Parent form whose EmployeeMasterChanged flag tracks unsaved edits on this control.
        /// </summary>
        private MasterMaintenanceForm frmParent;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EmployeeMasterCtrl(MasterMaintenanceForm parentForm) {
            // この呼び出しは、Windows コントロール サイドのデザイナで必要です。
            InitializeComponent();
            // Must be fetched before SetGroupCombo, which reads the group table from the shared
            // dataset.
            dataCommon = SysaTecData.GetInstance();

            frmParent = parentForm;

            // Runs after InitializeComponent because it fills combo boxes created there.
            SetGroupCombo();
            SetHoldTypeCombo();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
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
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtEmployeeCode = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtNameKana = new System.Windows.Forms.TextBox();
            this.cmbGroup = new System.Windows.Forms.ComboBox();
            this.txtFelicaID = new System.Windows.Forms.TextBox();
            this.btnFind = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMode = new System.Windows.Forms.Label();
            this.btnFelicaRead = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbHoldType = new System.Windows.Forms.ComboBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnFelicaDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Teal;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "社員番号";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Teal;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(16, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = "氏　　名";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Teal;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(16, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.TabIndex = 6;
            this.label3.Text = "フ リ ガ ナ";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Teal;
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(16, 124);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.TabIndex = 8;
            this.label4.Text = "FeliCa";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Teal;
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(16, 160);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.TabIndex = 12;
            this.label5.Text = "グループ";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtEmployeeCode
            // 
            this.txtEmployeeCode.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtEmployeeCode.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtEmployeeCode.Location = new System.Drawing.Point(120, 16);
            this.txtEmployeeCode.Name = "txtEmployeeCode";
            this.txtEmployeeCode.Size = new System.Drawing.Size(80, 20);
            this.txtEmployeeCode.TabIndex = 1;
            this.txtEmployeeCode.Text = "";
            this.txtEmployeeCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEmployeeCode_KeyPress);
            this.txtEmployeeCode.TextChanged += new System.EventHandler(this.txtEmployeeCode_TextChanged);
            // 
            // txtName
            // 
            this.txtName.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtName.Location = new System.Drawing.Point(120, 52);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(200, 20);
            this.txtName.TabIndex = 5;
            this.txtName.Text = "";
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName_KeyPress);
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtNameKana
            // 
            this.txtNameKana.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtNameKana.Location = new System.Drawing.Point(120, 88);
            this.txtNameKana.Name = "txtNameKana";
            this.txtNameKana.Size = new System.Drawing.Size(200, 20);
            this.txtNameKana.TabIndex = 7;
            this.txtNameKana.Text = "";
            this.txtNameKana.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNameKana_KeyPress);
            this.txtNameKana.TextChanged += new System.EventHandler(this.txtNameKana_TextChanged);
            // 
            // cmbGroup
            // 
            this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGroup.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cmbGroup.Location = new System.Drawing.Point(120, 160);
            this.cmbGroup.Name = "cmbGroup";
            this.cmbGroup.Size = new System.Drawing.Size(200, 21);
            this.cmbGroup.Sorted = true;
            this.cmbGroup.TabIndex = 13;
            this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.cmbGroup_SelectedIndexChanged);
            // 
            // txtFelicaID
            // 
            this.txtFelicaID.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtFelicaID.Location = new System.Drawing.Point(120, 124);
            this.txtFelicaID.Name = "txtFelicaID";
            this.txtFelicaID.ReadOnly = true;
            this.txtFelicaID.Size = new System.Drawing.Size(120, 20);
            this.txtFelicaID.TabIndex = 9;
            this.txtFelicaID.TabStop = false;
            this.txtFelicaID.Text = "";
            this.txtFelicaID.TextChanged += new System.EventHandler(this.txtFelicaID_TextChanged);
            // 
            // btnFind
            // 
            this.btnFind.Location = new System.Drawing.Point(264, 15);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(56, 22);
            this.btnFind.TabIndex = 3;
            this.btnFind.Text = "検索";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(152, 240);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.TabIndex = 16;
            this.btnUpdate.Text = "登録";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(232, 240);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.TabIndex = 17;
            this.btnDelete.Text = "削除";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(312, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "中止";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblMode
            // 
            this.lblMode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMode.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblMode.Location = new System.Drawing.Point(344, 8);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(48, 23);
            this.lblMode.TabIndex = 17;
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnFelicaRead
            // 
            this.btnFelicaRead.Location = new System.Drawing.Point(244, 123);
            this.btnFelicaRead.Name = "btnFelicaRead";
            this.btnFelicaRead.Size = new System.Drawing.Size(56, 22);
            this.btnFelicaRead.TabIndex = 10;
            this.btnFelicaRead.Text = "読み取り";
            this.btnFelicaRead.Click += new System.EventHandler(this.btnFelicaRead_Click);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Teal;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(16, 196);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 20);
            this.label6.TabIndex = 14;
            this.label6.Text = "在職区分";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmbHoldType
            // 
            this.cmbHoldType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHoldType.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.cmbHoldType.Location = new System.Drawing.Point(120, 196);
            this.cmbHoldType.Name = "cmbHoldType";
            this.cmbHoldType.Size = new System.Drawing.Size(72, 21);
            this.cmbHoldType.TabIndex = 15;
            this.cmbHoldType.SelectedIndexChanged += new System.EventHandler(this.cmbHoldType_SelectedIndexChanged);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(204, 15);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(56, 22);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "新規";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnFelicaDelete
            // 
            this.btnFelicaDelete.Location = new System.Drawing.Point(304, 123);
            this.btnFelicaDelete.Name = "btnFelicaDelete";
            this.btnFelicaDelete.Size = new System.Drawing.Size(56, 22);
            this.btnFelicaDelete.TabIndex = 11;
            this.btnFelicaDelete.Text = "消去";
            this.btnFelicaDelete.Click += new System.EventHandler(this.btnFelicaDelete_Click);
            // 
            // EmployeeMasterCtrl
            // 
            this.Controls.Add(this.btnFelicaDelete);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.cmbHoldType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnFelicaRead);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.cmbGroup);
            this.Controls.Add(this.txtFelicaID);
            this.Controls.Add(this.txtNameKana);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.txtEmployeeCode);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "EmployeeMasterCtrl";
            this.Size = new System.Drawing.Size(400, 271);
            this.Load += new System.EventHandler(this.EmployeeMasterCtrl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Handles the card-found window message sent to this control's handle once
        /// btnFelicaRead_Click has started polling. A read is accepted only when exactly one card
        /// is present. On a wrong card count or a failed read, an error sound and message are shown
        /// and polling is left running, so the user can present the card again. On success the card
        /// ID goes into txtFelicaID, polling stops and the read button is enabled again.
        /// </summary>
        protected override void WndProc( ref Message m ) {
            if( m.Msg == dataCommon.wmCardFind ) {
                // 1枚のみかどうか
                int iCardNum = 0;
                // If the count itself cannot be obtained, the check is skipped and the read below
                // is attempted anyway.
                if( Access.GetNumberOfCards( ref iCardNum ) ) {
                    if( iCardNum != 1 ) {
                        JsSound.PlaySound( dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC );
                        MessageBox.Show( this, "カードは1枚だけリーダに読み取らせて下さい。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        return;
                    }
                }

                // IDのみを読み取る
                CardInformation cardInfo;
                if( Access.GetLastCardInformation( 1, out cardInfo ) == false ) {
                    JsSound.PlaySound( dataCommon.strSoundFile2, 0, JsSound.SND_ASYNC );
                    MessageBox.Show( this, "カード情報を読み取れませんでした。もう一度試して下さい。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    return;
                }

                // Setting the text fires txtFelicaID_TextChanged, which marks the parent form as
                // changed.
                txtFelicaID.Text = cardInfo.GetIDm();
                // ポーリング停止
                Access.StopPolling();
                // 読み取りボタンを有効にする
                btnFelicaRead.Enabled = true;
                // ビープ音を出す
                JsSound.PlaySound( dataCommon.strSoundFile1, 0, JsSound.SND_ASYNC );
            }
            // All other messages, and the card message after a successful read, go on to the
            // normal UserControl handling.
            base.WndProc( ref m );
        }

        /// <summary>
        /// Starts idle: only code entry, Find and New are usable.
        /// </summary>
        private void EmployeeMasterCtrl_Load(object sender, System.EventArgs e) {
            SetDisplayMode( DisplayMode.None );
            txtEmployeeCode.Focus();
        }

        /// <summary>
        /// Refuses to enter new mode once the table holds 200 or more rows. btnUpdate_Click repeats
        /// the same limit check just before adding the row.
        /// </summary>
        private void btnNew_Click(object sender, System.EventArgs e) {
            if( dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows.Count >= 200 ) {
                MessageBox.Show( this, "登録可能な社員は200人までです。既に200人登録されているため、新規登録はできません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                return;
            }
            SetDisplayMode( DisplayMode.New );
            txtEmployeeCode.Focus();
        }
        /// <summary>
        /// Opens the search dialog only when the table has rows. The chosen code is written into
        /// txtEmployeeCode and then looked up the same way as pressing Enter in that box.
        /// </summary>
        private void btnFind_Click(object sender, System.EventArgs e) {
            if( dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows.Count > 0 ) {
                EmployeeFindForm frm = new EmployeeFindForm();
                frm.ShowDialog();
                if( frm.DialogResult == DialogResult.OK ) {
                    txtEmployeeCode.Text = frm.strEmployeeCode;
                    if( FindData( txtEmployeeCode.Text.Trim() ) ) {
                        DisplayData();
                        SetDisplayMode( DisplayMode.Update );
                        txtName.Focus();
                        // Cleared after DisplayData and SetDisplayMode, because filling the fields
                        // fires the TextChanged handlers that set this flag to true.
                        frmParent.EmployeeMasterChanged = false;
                    } else {
                        MessageBox.Show( this, "指定された社員番号は存在しません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        txtEmployeeCode.Focus();
                    }
                }
                // Called for both dialog outcomes, since a form shown with ShowDialog is not
                // disposed when it closes.
                frm.Dispose();
            } else {
                MessageBox.Show( this, "社員は登録されていません。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
            }
        }

        /// <summary>
        /// Stops any card polling first, so a pending read cannot write into the form while the
        /// confirmation dialog is open or after the data has been saved.
        /// </summary>
        private void btnUpdate_Click(object sender, System.EventArgs e) {
            //まずポーリングを止める
            if( dataCommon.blnFelicaEnable ) {
                Access.StopPolling();
            }
            btnFelicaRead.Enabled = true;

            if( MessageBox.Show( this, "登録しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
                // Validation runs before any row is added or written, so rejected input leaves the
                // dataset unchanged.
                if( UpdateCheck() == false ) {
                    return;
                }
                // The mode is taken from the label text that SetDisplayMode(DisplayMode.New) sets.
                if( lblMode.Text == "新規" ) {
                    if( dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows.Count >= 200 ) {
                        MessageBox.Show( this, "登録可能な社員は200人までです。既に200人登録されているため、このデータは登録できません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        return;
                    }
                    // In new mode the blank row is added to the table first and then filled by
                    // SetData through dataEmployee. In update mode dataEmployee already wraps the
                    // row found by FindData.
                    DataRow dr = dataCommon.dsTimeRecorder.Tables["T社員マスタ"].NewRow();
                    dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows.Add( dr );
                    dataEmployee = new DBData( dr );
                }
                SetData();

                // Sends the pending changes of the dataset to the database, using the listed
                // columns as values and 社員番号 as the row key.
                DBManager dbm = new DBManager( dataCommon.ConnectionString );
                DBUpdateQuery query = new DBUpdateQuery( "T社員マスタ" );
                // データベーステーブルの列名を指定します。パラメータ名は自動的に決定されます。
                query.AddParam( "社員番号" );
                query.AddParam( "氏名" );
                query.AddParam( "フリガナ" );
                query.AddParam( "FelicaID" );
                query.AddParam( "グループコード" );
                query.AddParam( "在職区分" );
                query.AddFrom( "T社員マスタ" );
                query.AddWhere( "社員番号" );
                // データベースを更新します。
                dbm.UpdateDataSet( dataCommon.dsTimeRecorder, query );

                // Resetting to idle clears the fields, and that sets EmployeeMasterChanged through
                // TextChanged, so the flag is cleared only after SetDisplayMode.
                dataEmployee = null;
                SetDisplayMode( DisplayMode.None );
                txtEmployeeCode.Focus();
                frmParent.EmployeeMasterChanged = false;
            }
        }

        /// <summary>
        /// Follows the same flow as registering: stop polling, confirm, and refuse when DeleteCheck
        /// finds clock records for this code. It then deletes the row from the table and pushes the
        /// change with 社員番号 as the key.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e) {
            //まずポーリングを止める
            if( dataCommon.blnFelicaEnable ) {
                Access.StopPolling();
            }
            btnFelicaRead.Enabled = true;

            if( MessageBox.Show( this, "削除しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
                if( DeleteCheck() == false ) {
                    return;
                }
                // dataEmployee here is the row found by FindData; Delete is enabled only in update
                // mode, where that row has been set.
                DeleteData();

                DBManager dbm = new DBManager( dataCommon.ConnectionString );
                DBUpdateQuery query = new DBUpdateQuery( "T社員マスタ" );
                // データベーステーブルの列名を指定します。パラメータ名は自動的に決定されます。
                query.AddFrom( "T社員マスタ" );
                query.AddWhere( "社員番号" );
                // データベースを更新します。
                dbm.UpdateDataSet( dataCommon.dsTimeRecorder, query );

                dataEmployee = null;
                SetDisplayMode( DisplayMode.None );
                txtEmployeeCode.Focus();
                frmParent.EmployeeMasterChanged = false;
            }
        }
        /// <summary>
        /// Discards the edits without touching the table. SetData runs only in btnUpdate_Click, so
        /// the row still holds its stored values, and SetDisplayMode(None) clears whatever was
        /// typed.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e) {
            //まずポーリングを止める
            if( dataCommon.blnFelicaEnable ) {
                Access.StopPolling();
            }
            btnFelicaRead.Enabled = true;

            if( MessageBox.Show( this, "入力を中止しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
                dataEmployee = null;
                SetDisplayMode( DisplayMode.None );
                txtEmployeeCode.Focus();
                frmParent.EmployeeMasterChanged = false;
            }
        }

        /// <summary>
        /// Clears the old ID, then registers this control's window handle and the card-found and
        /// card-lost message names with the reader library, and starts polling. The read button
        /// stays disabled until WndProc receives a card or Register, Delete or Cancel stops
        /// polling.
        /// </summary>
        private void btnFelicaRead_Click(object sender, System.EventArgs e) {
            txtFelicaID.Text = "";
            //ポーリングを開始
            CallbackParameters p = new CallbackParameters( (int)this.Handle, dataCommon.strCardFindMessage, dataCommon.strCardLossMessage, dataCommon.PollingInterval, dataCommon.PollingRetryCount );
            Access.SetCallbackParameters( p );
            Polling poll = new Polling();
            poll.SystemCode[0] = 0xff;
            poll.SystemCode[1] = 0xff;
            poll.TimeSlot = 0;
            Access.StartPolling( poll );
            btnFelicaRead.Enabled = false;
        }

        /// <summary>
        /// Only empties the box; when the record is then registered, SetData stores NULL in
        /// FelicaID.
        /// </summary>
        private void btnFelicaDelete_Click(object sender, System.EventArgs e) {
            txtFelicaID.Text = "";
        }

        /// <summary>
        /// Enter looks up the typed code only when idle; in new or update mode it does nothing.
        /// Marking the key as handled stops the text box from processing the Enter character
        /// itself.
        /// </summary>
        private void txtEmployeeCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if( e.KeyChar == 13 ) {
                if( lblMode.Text != "新規" && lblMode.Text != "更新" ) {
                    if( FindData( txtEmployeeCode.Text.Trim() ) ) {
                        DisplayData();
                        SetDisplayMode( DisplayMode.Update );
                        txtName.Focus();
                        frmParent.EmployeeMasterChanged = false;
                    } else {
                        MessageBox.Show( this, "指定された社員番号は存在しません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        txtEmployeeCode.Focus();
                    }
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// Swallows Enter so that it has no effect in the name box.
        /// </summary>
        private void txtName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if( e.KeyChar == 13 ) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Swallows Enter in the reading box, the same as for the name.
        /// </summary>
        private void txtNameKana_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if( e.KeyChar == 13 ) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Counts the rows in T出退勤時刻 for the trimmed employee code; the result comes back as a
        /// one-row table named Q登録社員 with the column 件数. Any count above zero blocks the delete;
        /// for example, an employee with 3 clock records cannot be removed.
        /// </summary>
        private bool DeleteCheck() {
            DBManager dbm = new DBManager( dataCommon.ConnectionString );
            DataSet tempDataSet = new DataSet();
            string strMessage;

            strMessage = "この社員の打刻データが存在します。削除することはできません。";
            DBSelectQuery query = new DBSelectQuery( "Q登録社員" );
            query.AddParam( "COUNT(*) AS 件数" );
            query.AddFrom( "T出退勤時刻" );
            query.AddWhereStr( "社員番号 = **", txtEmployeeCode.Text.Trim() );
            dbm.GetDataSet( tempDataSet, query );

            DBData ddWork = new DBData( tempDataSet.Tables["Q登録社員"].Rows[0] );
            if( ddWork.GetInteger( "件数" ) > 0 ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtName.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, showing a message and
        /// focusing the control at fault. Code format and length are checked only in new mode,
        /// because in update mode the code box is read-only.
        /// </summary>
        private bool UpdateCheck() {
            string strMessage;
            Regex reg;

            if( lblMode.Text == "新規" ) {
                // 社員番号チェック------------------------
                // |半角英数字|
                reg = new Regex( @"^[0-9A-Za-z]+$" );
                strMessage = "社員番号を入力して下さい。";
                if( txtEmployeeCode.Text.Trim() == "" ) {
                    MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    txtEmployeeCode.Focus();
                    return false;
                }
                strMessage = "社員番号に使用できる文字は半角英数字のみです。";
                // Only ASCII letters and digits pass: "A012" passes and "A-012" fails.
                if( reg.IsMatch( txtEmployeeCode.Text ) == false ) {
                    MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    txtEmployeeCode.Focus();
                    return false;
                }
                //|半角10文字|
                strMessage = "社員番号は半角10文字までです。";
                // The regex already limits the code to single-byte characters, so the Shift-JIS
                // byte count equals the character count: 10 characters pass and 11 fail.
                if( Encoding.GetEncoding( "shift-jis" ).GetByteCount( txtEmployeeCode.Text ) > 10 ) {
                    MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    txtEmployeeCode.Focus();
                    return false;
                }
            }

            // 氏名チェック----------------------------
            // |: \ / ? * [ ] は不可|
            reg = new Regex( @"^[^:\\/?*[\]]+$" );
            strMessage = "氏名を入力して下さい。";
            if( txtName.Text.Trim() == "" ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtName.Focus();
                return false;
            }
            strMessage = "氏名に : \\ / ? * [ ] の文字は使用できません。";
            // The pattern accepts one or more characters, none of which may be : \ / ? * [ or ],
            // so "山田/太郎" is rejected.
            if( reg.IsMatch( txtName.Text ) == false ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtName.Focus();
                return false;
            }
            //|全角10文字|
            strMessage = "氏名は全角10文字（半角20文字）までです。";
            // Shift-JIS counts a full-width character as 2 bytes and a half-width one as 1. The
            // 20-byte limit therefore allows 10 full-width characters, 20 half-width ones, or a
            // mix such as 8 full-width plus 4 half-width.
            if( Encoding.GetEncoding( "shift-jis" ).GetByteCount( txtName.Text ) > 20 ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtName.Focus();
                return false;
            }

            strMessage = "フリガナを入力して下さい。";
            if( txtNameKana.Text.Trim() == "" ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtNameKana.Focus();
                return false;
            }
            //|全角20文字|
            strMessage = "フリガナは全角20文字（半角40文字）までです。";
            // Uses the same byte rule with a 40-byte limit: 20 full-width or 40 half-width
            // characters.
            if( Encoding.GetEncoding( "shift-jis" ).GetByteCount( txtNameKana.Text ) > 40 ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtNameKana.Focus();
                return false;
            }

            // FeliCaID
            if( txtFelicaID.Text.Trim() != "" ) {
                strMessage = "このFeliCaは既に使用されています。このFeliCaを使用するには既に使用しているFeliCaを無効にしてから登録して下さい。";
                // Rows whose 在職区分 is "3", the value SetData stores for 退職, are skipped, so a card
                // can be reused from a retired employee. The row with the same code is the one
                // being edited and is also skipped. In new mode the code is not yet in the table,
                // so any active row with the same ID blocks registration.
                foreach( DataRow dr in dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows ) {
                    DBData db = new DBData( dr );
                    // 無効な社員は調べない
                    if( db.GetString( "在職区分" ) == "3" ) continue;
                    // 変更されたのが自分なら調べない
                    if( db.GetString( "社員番号" ) != txtEmployeeCode.Text.Trim() && db.GetString( "FelicaID" ) == txtFelicaID.Text.Trim() ) {
                        MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        btnFelicaRead.Focus();
                        return false;
                    }
                }
            }

            //|グループ|
            strMessage = "グループを選択して下さい。";
            // SetData depends on this check, because it cuts the group code out of the selected
            // item's text.
            if( cmbGroup.SelectedIndex == -1 ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                cmbGroup.Focus();
                return false;
            }

            //|在職区分|
            strMessage = "在職区分を選択して下さい。";
            if( cmbHoldType.SelectedIndex == -1 ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                cmbHoldType.Focus();
                return false;
            }

            // Duplicate codes are checked last and only in new mode. The comparison uses exact
            // string equality on the trimmed text, so "A01" and "a01" count as different codes.
            if( lblMode.Text == "新規" ) {
                strMessage = "この社員番号は既に使用されています。";
                foreach( DataRow dr in dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows ) {
                    DBData db = new DBData( dr );
                    if( db.GetString( "社員番号" ) == txtEmployeeCode.Text.Trim() ) {
                        MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        txtEmployeeCode.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the trimmed field values into the row wrapped by dataEmployee. The caller must
        /// have set dataEmployee and passed UpdateCheck first.
        /// </summary>
        private void SetData() {
            dataEmployee.SetString( "社員番号", txtEmployeeCode.Text.Trim() );
            dataEmployee.SetString( "氏名", txtName.Text.Trim() );
            dataEmployee.SetString( "フリガナ", txtNameKana.Text.Trim() );
            // FeliCaが消去されていればNULLで更新する
            if( txtFelicaID.Text.Trim() == "" ) {
                dataEmployee.SetNull( "FelicaID" );
            } else {
                dataEmployee.SetString( "FelicaID", txtFelicaID.Text.Trim() );
            }
            // Group items have the form code + "：" + name (see GetGroupComboItemString), so the
            // text before the first full-width colon is the code: "05：営業" gives "05".
            dataEmployee.SetString( "グループコード", cmbGroup.Text.Substring( 0, cmbGroup.Text.IndexOf( '：' ) ) );
            // Maps the displayed status to the stored code: 在職 gives "1", 休職 gives "2" and 退職
            // gives "3". DisplayData performs the reverse mapping.
            switch( cmbHoldType.Text ) {
                case "在職":
                    dataEmployee.SetString( "在職区分", "1" );
                    break;
                case "休職":
                    dataEmployee.SetString( "在職区分", "2" );
                    break;
                case "退職":
                    dataEmployee.SetString( "在職区分", "3" );
                    break;
            }
        }
        /// <summary>
        /// Deletes the row wrapped by dataEmployee; the change reaches the database only when
        /// btnDelete_Click calls UpdateDataSet.
        /// </summary>
        private void DeleteData() {
            dataEmployee.Delete();
        }
        /// <summary>
        /// Scans the employee table one row at a time, comparing 社員番号 exactly. The first matching
        /// row becomes dataEmployee and the method returns true. When nothing matches it returns
        /// false and leaves dataEmployee as it was.
        /// </summary>
        private bool FindData( string strEmployeeCode ) {
            foreach( DataRow dr in dataCommon.dsTimeRecorder.Tables["T社員マスタ"].Rows ) {
                DBData db = new DBData( dr );
                if( db.GetString( "社員番号" ) == strEmployeeCode ) {
                    dataEmployee = db;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Fills the fields from dataEmployee. The group is shown as "code：name", built the same
        /// way as the combo items, so it lines up with an existing entry while that group is still
        /// in the list.
        /// </summary>
        private void DisplayData() {
            txtName.Text = dataEmployee.GetString( "氏名" );
            txtNameKana.Text = dataEmployee.GetString( "フリガナ" );
            txtFelicaID.Text = dataEmployee.GetString( "FelicaID" );
            string strGroupName = dataCommon.GetGroupName( dataEmployee.GetString( "グループコード" ) );
            cmbGroup.Text = GetGroupComboItemString( dataEmployee.GetString( "グループコード" ), strGroupName );
            // A stored value other than "1", "2" or "3" leaves the status combo as it was.
            switch( dataEmployee.GetString( "在職区分" ) ) {
                case "1":
                    cmbHoldType.Text = "在職";
                    break;
                case "2":
                    cmbHoldType.Text = "休職";
                    break;
                case "3":
                    cmbHoldType.Text = "退職";
                    break;
            }
        }

        /// <summary>
        /// Handles three states. Idle allows only code entry, Find and New, and clears every field.
        /// Update locks the employee code, which is the row key, but keeps the values DisplayData
        /// has just filled in. New clears everything and leaves Delete disabled, since no row
        /// exists yet. In both editing modes the card read button is enabled only when
        /// blnFelicaEnable is set.
        /// </summary>
        private void SetDisplayMode( DisplayMode mode ) {
            switch( mode ) {
                case DisplayMode.None:
                    btnFind.Enabled = true;
                    btnNew.Enabled = true;
                    // An empty label text is what the Enter handler and UpdateCheck treat as
                    // neither new nor update.
                    lblMode.Text = "";
                    lblMode.Visible = false;
                    txtEmployeeCode.ReadOnly = false;
                    txtEmployeeCode.Text = "";
                    txtEmployeeCode.TabStop = true;
                    txtName.Enabled = false;
                    txtName.Text = "";
                    txtNameKana.Enabled = false;
                    txtNameKana.Text = "";
                    txtFelicaID.Enabled = false; //テキストボックスはFeliCa有無で書き込み不可に変更しない
                    txtFelicaID.Text = "";
                    cmbGroup.Enabled = false;
                    cmbGroup.SelectedIndex = -1;
                    cmbHoldType.Enabled = false;
                    cmbHoldType.SelectedIndex = -1;
                    btnUpdate.Enabled = false;
                    btnDelete.Enabled = false;
                    btnCancel.Enabled = false;
                    btnFelicaRead.Enabled = false;
                    btnFelicaDelete.Enabled = false;
                    break;
                case DisplayMode.Update:
                    btnFind.Enabled = false;
                    btnNew.Enabled = false;
                    lblMode.Text = "更新";
                    lblMode.BackColor = Color.FromArgb( 255, 255, 128 );
                    lblMode.Visible = true;
                    txtEmployeeCode.ReadOnly = true;
                    txtEmployeeCode.TabStop = false;
                    txtName.Enabled = true;
                    txtNameKana.Enabled = true;
                    txtFelicaID.Enabled = true; //テキストボックスはFeliCa有無で書き込み不可に変更しない
                    cmbGroup.Enabled = true;
                    cmbHoldType.Enabled = true;
                    btnUpdate.Enabled = true;
                    btnDelete.Enabled = true;
                    btnCancel.Enabled = true;
                    if( dataCommon.blnFelicaEnable ) {
                        btnFelicaRead.Enabled = true;
                    } else {
                        btnFelicaRead.Enabled = false;
                    }
                    btnFelicaDelete.Enabled = true;
                    break;
                case DisplayMode.New:
                    btnFind.Enabled = false;
                    btnNew.Enabled = false;
                    lblMode.Text = "新規";
                    lblMode.BackColor = Color.FromArgb( 128, 255, 255 );
                    lblMode.Visible = true;
                    txtEmployeeCode.ReadOnly = false;
                    txtEmployeeCode.Text = "";
                    txtEmployeeCode.TabStop = true;
                    txtName.Enabled = true;
                    txtName.Text = "";
                    txtNameKana.Enabled = true;
                    txtNameKana.Text = "";
                    txtFelicaID.Enabled = true;
                    txtFelicaID.Text = "";
                    cmbGroup.Enabled = true;
                    cmbGroup.SelectedIndex = -1;
                    cmbHoldType.Enabled = true;
                    cmbHoldType.SelectedIndex = -1;
                    btnUpdate.Enabled = true;
                    btnDelete.Enabled = false;
                    btnCancel.Enabled = true;
                    if( dataCommon.blnFelicaEnable ) {
                        btnFelicaRead.Enabled = true;
                    } else {
                        btnFelicaRead.Enabled = false;
                    }
                    btnFelicaDelete.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the group list from Tグループマスタ. Because cmbGroup is Sorted, items appear in
        /// string order of "code：name", not in table order.
        /// </summary>
        private void SetGroupCombo() {
            cmbGroup.Items.Clear();
            foreach( DataRow dr in dataCommon.dsTimeRecorder.Tables["Tグループマスタ"].Rows ) {
                DBData db = new DBData( dr );
                cmbGroup.Items.Add( GetGroupComboItemString( db.GetString( "グループコード" ), db.GetString( "グループ名称" ) ) );
            }
        }

        private void SetHoldTypeCombo() {
            cmbHoldType.Items.Clear();
            cmbHoldType.Items.Add( "在職" );
            cmbHoldType.Items.Add( "休職" );
            cmbHoldType.Items.Add( "退職" );
        }

        /// <summary>
        /// SetData splits on this full-width colon separator to recover the code.
        /// </summary>
        private string GetGroupComboItemString( string strCode, string strName ) {
            return strCode + "：" + strName;
        }
        /// <summary>
        /// Public so the parent can refresh the group list after the group table changes. The
        /// previous selection is restored by matching its full text, and cleared when that group is
        /// gone or its name has changed.
        /// </summary>
        public void UpdateGroupCombo() {
            string strOldGroup = cmbGroup.Text;
            SetGroupCombo();
            for( int i = 0; i < cmbGroup.Items.Count; i++ ) {
                if( cmbGroup.Items[i].ToString() == strOldGroup ) {
                    cmbGroup.SelectedIndex = i;
                    return;
                }
            }
            cmbGroup.SelectedIndex = -1;
        }

        /// <summary>
        /// Each of these handlers marks unsaved changes on the parent form; programmatic changes
        /// from DisplayData, SetDisplayMode and WndProc also fire them.
        /// </summary>
        private void txtEmployeeCode_TextChanged(object sender, System.EventArgs e) {
            frmParent.EmployeeMasterChanged = true;
        }

        private void txtName_TextChanged(object sender, System.EventArgs e) {
            frmParent.EmployeeMasterChanged = true;
        }

        private void txtNameKana_TextChanged(object sender, System.EventArgs e) {
            frmParent.EmployeeMasterChanged = true;
        }

        private void txtFelicaID_TextChanged(object sender, System.EventArgs e) {
            frmParent.EmployeeMasterChanged = true;
        }

        private void cmbGroup_SelectedIndexChanged(object sender, System.EventArgs e) {
            frmParent.EmployeeMasterChanged = true;
        }

        private void cmbHoldType_SelectedIndexChanged(object sender, System.EventArgs e) {
            frmParent.EmployeeMasterChanged = true;
        }
    }
}
