/*
 * Maintains the group master table in the shared dataset through three input states: idle, editing
 * an existing group, and entering a new one. The current state lives as text in lblMode, which is
 * empty, "更新" or "新規"; SetDisplayMode writes it and the handlers read it back to choose their
 * path. Pressing Enter on a code in idle state looks the row up with FindData, which also sets
 * dataGroup, the row later edited or deleted. Register and delete confirm, validate and change the
 * in-memory table, then UpdateTable writes to the database, refreshes the parent's employee group
 * list and returns to idle. Any text edit raises the parent's GroupMasterChanged flag, which
 * lookups and EndInput clear.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;

using Elrorex.Common.DB;

namespace SysaTec {
    /// <summary>
    /// GroupMasterCtrl の概要の説明です。
    /// </summary>
    public class GroupMasterCtrl : System.Windows.Forms.UserControl {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGroupCode;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMode;

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Used only as the argument to SetDisplayMode; the current state is not kept as this enum
        /// but read back from lblMode.Text.
        /// </summary>
        private enum DisplayMode {
            None,
            Update,
            New
        }

        private SysaTecData dataCommon;
        /// <summary>
        /// Row currently being edited: set by FindData or by the new-row branch of btnUpdate_Click,
        /// and reset to null by EndInput.
        /// </summary>
        private DBData dataGroup;
        /// <summary>
        /// Gives access to the employee master control and to the GroupMasterChanged flag on the
        /// parent form.
        /// </summary>
        private MasterMaintenanceForm frmParent;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GroupMasterCtrl(MasterMaintenanceForm parentForm) {
            // この呼び出しは、Windows コントロール サイドのデザイナで必要です。
            InitializeComponent();
            dataCommon = SysaTecData.GetInstance();

            frmParent = parentForm;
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
            this.txtGroupCode = new System.Windows.Forms.TextBox();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMode = new System.Windows.Forms.Label();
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
            this.label1.Text = "グループコード";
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
            this.label2.TabIndex = 3;
            this.label2.Text = "グループ名称";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtGroupCode
            // 
            this.txtGroupCode.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtGroupCode.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtGroupCode.Location = new System.Drawing.Point(120, 16);
            this.txtGroupCode.Name = "txtGroupCode";
            this.txtGroupCode.Size = new System.Drawing.Size(80, 20);
            this.txtGroupCode.TabIndex = 1;
            this.txtGroupCode.Text = "";
            this.txtGroupCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGroupCode_KeyPress);
            this.txtGroupCode.TextChanged += new System.EventHandler(this.txtGroupCode_TextChanged);
            // 
            // txtGroupName
            // 
            this.txtGroupName.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtGroupName.Location = new System.Drawing.Point(120, 52);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(200, 20);
            this.txtGroupName.TabIndex = 4;
            this.txtGroupName.Text = "";
            this.txtGroupName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtGroupName_KeyPress);
            this.txtGroupName.TextChanged += new System.EventHandler(this.txtGroupName_TextChanged);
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
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(152, 240);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.TabIndex = 5;
            this.btnUpdate.Text = "登録";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(232, 240);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "削除";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(312, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 7;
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
            this.lblMode.TabIndex = 8;
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // GroupMasterCtrl
            // 
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.txtGroupName);
            this.Controls.Add(this.txtGroupCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "GroupMasterCtrl";
            this.Size = new System.Drawing.Size(400, 271);
            this.Load += new System.EventHandler(this.GroupMasterCtrl_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The control opens in idle state, waiting for a group code.
        /// </summary>
        private void GroupMasterCtrl_Load(object sender, System.EventArgs e) {
            SetDisplayMode( DisplayMode.None );
            txtGroupCode.Focus();
        }

        private void btnNew_Click(object sender, System.EventArgs e) {
            SetDisplayMode( DisplayMode.New );
            txtGroupCode.Focus();
        }

        private void btnUpdate_Click(object sender, System.EventArgs e) {
            // The confirmation is asked before validation, so a failed check follows a "Yes"
            // answer and leaves the input in place for correction.
            if( MessageBox.Show( this, "登録しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
                if( UpdateCheck() == false ) {
                    return;
                }
                // In new state a fresh row is added to the table before SetData fills it. In
                // update state, dataGroup from the Enter lookup is edited in place.
                if( lblMode.Text == "新規" ) {
                    DataRow dr = dataCommon.dsTimeRecorder.Tables["Tグループマスタ"].NewRow();
                    dataCommon.dsTimeRecorder.Tables["Tグループマスタ"].Rows.Add( dr );
                    dataGroup = new DBData( dr );
                }
                SetData();

                // Only these two columns are written for the group table.
                DBUpdateQuery query = new DBUpdateQuery( "Tグループマスタ" );
                // データベーステーブルの列名を指定します。パラメータ名は自動的に決定されます。
                query.AddParam( "グループコード" );
                query.AddParam( "グループ名称" );
                UpdateTable( query );
            }
        }

        private void btnDelete_Click(object sender, System.EventArgs e) {
            if( MessageBox.Show( this, "削除しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
                if( DeleteCheck() == false ) {
                    return;
                }
                // Delete is enabled only in update state, so dataGroup here is the row found by
                // the Enter lookup.
                dataGroup.Delete();

                // A query with no columns of its own is passed; UpdateTable adds the table and the
                // group-code key.
                UpdateTable( new DBUpdateQuery( "Tグループマスタ" ) );
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e) {
            if( MessageBox.Show( this, "入力を中止しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {
                EndInput();
            }
        }

        // データベースを更新し、社員マスタのグループ一覧を更新して入力を終える
        private void UpdateTable( DBUpdateQuery query ) {
            // Register and delete both finish here. Every change is keyed by group code, and the
            // whole shared dataset is passed to the update.
            DBManager dbm = new DBManager( dataCommon.ConnectionString );
            query.AddFrom( "Tグループマスタ" );
            query.AddWhere( "グループコード" );
            // データベースを更新します。
            dbm.UpdateDataSet( dataCommon.dsTimeRecorder, query );

            // Refreshing the employee control's group list lets added, renamed or removed groups
            // show there without reopening the form.
            frmParent.employeeMasterCtrl.UpdateGroupCombo();
            EndInput();
        }

        private void EndInput() {
            // SetDisplayMode(None) empties the text boxes, which fires TextChanged and sets
            // GroupMasterChanged. The flag is therefore cleared last.
            dataGroup = null;
            SetDisplayMode( DisplayMode.None );
            txtGroupCode.Focus();
            frmParent.GroupMasterChanged = false;
        }

        private void txtGroupCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // Enter (13) triggers a lookup only in idle state; in new or update state it does
            // nothing. In every state the key is marked handled so the text box does not process
            // it.
            if( e.KeyChar == 13 ) {
                if( lblMode.Text != "新規" && lblMode.Text != "更新" ) {
                    if( FindData( txtGroupCode.Text.Trim() ) ) {
                        DisplayData();
                        SetDisplayMode( DisplayMode.Update );
                        txtGroupName.Focus();
                        // DisplayData changed txtGroupName and so raised the flag; it is cleared
                        // after loading so a freshly displayed record does not count as edited.
                        frmParent.GroupMasterChanged = false;
                    } else {
                        MessageBox.Show( this, "指定されたグループコードは存在しません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        txtGroupCode.Focus();
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter is swallowed here so it does not reach the text box.
        /// </summary>
        private void txtGroupName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if( e.KeyChar == 13 ) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Refuses deletion while any employee row still carries this group code. The code box is
        /// read-only in update state, so its text matches dataGroup.
        /// </summary>
        private bool DeleteCheck() {
            DBManager dbm = new DBManager( dataCommon.ConnectionString );
            DataSet tempDataSet = new DataSet();
            string strMessage;

            strMessage = "このグループに所属する社員が存在します。削除することはできません。";
            DBSelectQuery query = new DBSelectQuery( "Q所属社員" );
            query.AddParam( "COUNT(*) AS 件数" );
            query.AddFrom( "T社員マスタ" );
            query.AddWhereStr( "グループコード = **", txtGroupCode.Text.Trim() );
            dbm.GetDataSet( tempDataSet, query );

            // A COUNT query always returns one row, so Rows[0] exists even when no employee
            // matches.
            DBData ddWork = new DBData( tempDataSet.Tables["Q所属社員"].Rows[0] );
            if( ddWork.GetInteger( "件数" ) > 0 ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtGroupName.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in this order: code present, code format, name present, code unused. Code
        /// rules apply only in new state because the code is read-only in update state.
        /// </summary>
        private bool UpdateCheck() {
            string strMessage;
            Regex reg;

            if( lblMode.Text == "新規" ) {
                // グループコードチェック------------------
                // |半角英数字|
                reg = new Regex( @"^[0-9A-Za-z]+$" );
                strMessage = "グループコードを入力して下さい。";
                if( txtGroupCode.Text.Trim() == "" ) {
                    MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    txtGroupCode.Focus();
                    return false;
                }
                strMessage = "グループコードに使用できる文字は半角英数字のみです。";
                // The pattern is matched against the untrimmed text. For example, "A1 " passes the
                // empty check but fails here because of the trailing space.
                if( reg.IsMatch( txtGroupCode.Text ) == false ) {
                    MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    txtGroupCode.Focus();
                    return false;
                }
            }

            // グループ名称チェック--------------------
            strMessage = "グループ名称を入力して下さい。";
            if( txtGroupName.Text.Trim() == "" ) {
                MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                txtGroupName.Focus();
                return false;
            }

            if( lblMode.Text == "新規" ) {
                strMessage = "このグループコードは既に使用されています。";
                // FindData also points dataGroup at the existing row when it finds a match.
                // Returning false keeps that row from being overwritten, and the next register in
                // new state adds a fresh row anyway.
                if( FindData( txtGroupCode.Text.Trim() ) ) {
                    MessageBox.Show( this, strMessage, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    txtGroupCode.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Values are stored trimmed, so "  A1" is saved as "A1". In update state the code is
        /// rewritten with its unchanged read-only text.
        /// </summary>
        private void SetData() {
            dataGroup.SetString( "グループコード", txtGroupCode.Text.Trim() );
            dataGroup.SetString( "グループ名称", txtGroupName.Text.Trim() );
        }
        /// <summary>
        /// Linear search using exact, case-sensitive string comparison. The first matching row wins
        /// and becomes dataGroup as a side effect; on no match dataGroup is left unchanged.
        /// </summary>
        private bool FindData( string strGroupCode ) {
            foreach( DataRow dr in dataCommon.dsTimeRecorder.Tables["Tグループマスタ"].Rows ) {
                DBData db = new DBData( dr );
                if( db.GetString( "グループコード" ) == strGroupCode ) {
                    dataGroup = db;
                    return true;
                }
            }
            return false;
        }
        private void DisplayData() {
            txtGroupName.Text = dataGroup.GetString( "グループ名称" );
        }

        /// <summary>
        /// None and New clear both text boxes. Update leaves them holding the looked-up values and
        /// only locks the code box.
        /// </summary>
        private void SetDisplayMode( DisplayMode mode ) {
            switch( mode ) {
                case DisplayMode.None:
                    btnNew.Enabled = true;
                    lblMode.Text = "";
                    lblMode.Visible = false;
                    txtGroupCode.ReadOnly = false;
                    txtGroupCode.Text = "";
                    txtGroupCode.TabStop = true;
                    txtGroupName.Enabled = false;
                    txtGroupName.Text = "";
                    btnUpdate.Enabled = false;
                    btnDelete.Enabled = false;
                    btnCancel.Enabled = false;
                    break;
                case DisplayMode.Update:
                    btnNew.Enabled = false;
                    lblMode.Text = "更新";
                    lblMode.BackColor = Color.FromArgb( 255, 255, 128 );
                    lblMode.Visible = true;
                    txtGroupCode.ReadOnly = true;
                    txtGroupCode.TabStop = false;
                    txtGroupName.Enabled = true;
                    btnUpdate.Enabled = true;
                    btnDelete.Enabled = true;
                    btnCancel.Enabled = true;
                    break;
                case DisplayMode.New:
                    btnNew.Enabled = false;
                    lblMode.Text = "新規";
                    lblMode.BackColor = Color.FromArgb( 128, 255, 255 );
                    lblMode.Visible = true;
                    txtGroupCode.ReadOnly = false;
                    txtGroupCode.Text = "";
                    txtGroupCode.TabStop = true;
                    txtGroupName.Enabled = true;
                    txtGroupName.Text = "";
                    btnUpdate.Enabled = true;
                    btnDelete.Enabled = false;
                    btnCancel.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// This also fires for programmatic changes from SetDisplayMode and DisplayData, which is
        /// why EndInput and the lookup reset the flag afterwards.
        /// </summary>
        private void txtGroupCode_TextChanged(object sender, System.EventArgs e) {
            frmParent.GroupMasterChanged = true;
        }

        private void txtGroupName_TextChanged(object sender, System.EventArgs e) {
            frmParent.GroupMasterChanged = true;
        }
    }
}
