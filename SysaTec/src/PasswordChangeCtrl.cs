/*
 * Replaces the password held in the パスワード column of the first T設定マスタ row of the shared SysaTecData
 * data set. The constructor wraps that row once. The update button asks for confirmation, lets
 * UpdateCheck test the entries against the row and against each other, writes the new value into
 * the row, saves the data set through DBManager and clears the boxes. Cancel only clears the boxes
 * after its own prompt.
 */
using Elrorex.Common.DB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SysaTec
{
    public class PasswordChangeCtrl : UserControl
    {
        private Button btnCancel;
        private Button btnUpdate;
        private Container components;
        private SysaTecData dataCommon;
        private DBData dataAppMaster;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox txtOldPassword;
        private TextBox txtNewPassword;
        private TextBox txtConfirmPassword;

        public PasswordChangeCtrl(MasterMaintenanceForm parentForm)
        {
            this.InitializeComponent();
            this.dataCommon = SysaTecData.GetInstance();

            // Rows[0] is read here, so T設定マスタ must hold a row when the control is built.
            // UpdateCheck and btnUpdate_Click both work through this wrapper.
            this.dataAppMaster = new DBData(this.dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnUpdate = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.txtOldPassword = new TextBox();
            this.txtNewPassword = new TextBox();
            this.txtConfirmPassword = new TextBox();
            base.SuspendLayout();
            this.btnCancel.Location = new Point(312, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "中止";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnUpdate.Location = new Point(232, 240);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(75, 23);
            this.btnUpdate.TabIndex = 6;
            this.btnUpdate.Text = "登録";
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.label1.BackColor = Color.Teal;
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.label1.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(120, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "現在のパスワード";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label2.BackColor = Color.Teal;
            this.label2.BorderStyle = BorderStyle.Fixed3D;
            this.label2.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(16, 52);
            this.label2.Name = "label2";
            this.label2.Size = new Size(120, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "新しいパスワード";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;
            this.label3.BackColor = Color.Teal;
            this.label3.BorderStyle = BorderStyle.Fixed3D;
            this.label3.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(16, 88);
            this.label3.Name = "label3";
            this.label3.Size = new Size(120, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "パスワード（確認）";
            this.label3.TextAlign = ContentAlignment.MiddleCenter;
            this.txtOldPassword.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.txtOldPassword.ImeMode = ImeMode.Disable;
            this.txtOldPassword.Location = new Point(140, 16);
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.PasswordChar = '*';
            this.txtOldPassword.Size = new Size(136, 20);
            this.txtOldPassword.TabIndex = 1;
            this.txtNewPassword.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.txtNewPassword.ImeMode = ImeMode.Disable;
            this.txtNewPassword.Location = new Point(140, 52);
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '*';
            this.txtNewPassword.Size = new Size(136, 20);
            this.txtNewPassword.TabIndex = 3;
            this.txtConfirmPassword.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.txtConfirmPassword.ImeMode = ImeMode.Disable;
            this.txtConfirmPassword.Location = new Point(140, 88);
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.PasswordChar = '*';
            this.txtConfirmPassword.Size = new Size(136, 20);
            this.txtConfirmPassword.TabIndex = 5;
            base.Controls.Add(this.txtConfirmPassword);
            base.Controls.Add(this.txtNewPassword);
            base.Controls.Add(this.txtOldPassword);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnUpdate);
            base.Name = "PasswordChangeCtrl";
            base.Size = new Size(400, 271);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "登録しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // A failed check leaves all three boxes as typed, because ClearData runs only
                // after a save.
                if (!this.UpdateCheck())
                {
                    return;
                }
                // The value goes into the row first because UpdateDataSet receives the whole data
                // set, not the text. The query names パスワード as the column to write and 区分 as the
                // where column.
                this.dataAppMaster.SetString("パスワード", this.txtNewPassword.Text);
                DBManager dbm = new DBManager(this.dataCommon.ConnectionString);
                DBUpdateQuery query = new DBUpdateQuery("T設定マスタ");
                query.AddParam("パスワード");
                query.AddFrom("T設定マスタ");
                query.AddWhere("区分");
                dbm.UpdateDataSet(this.dataCommon.dsTimeRecorder, query);
                this.ClearData();
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "入力を中止しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.ClearData();
            }
        }
        private bool UpdateCheck()
        {
            if (this.txtOldPassword.Text != this.dataAppMaster.GetString("パスワード"))
            {
                MessageBox.Show(this, "現在のパスワードが違います。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.txtOldPassword.Focus();
                return false;
            }
            // No length or emptiness rule applies, so two empty boxes pass. With 0000 stored, the
            // entries 0000, 2468 and 2469 stop here, and focus goes to the confirmation box.
            if (this.txtNewPassword.Text != this.txtConfirmPassword.Text)
            {
                MessageBox.Show(this, "新しいパスワードと確認のパスワードが違います。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.txtConfirmPassword.Focus();
                return false;
            }
            return true;
        }
        private void ClearData()
        {
            this.txtOldPassword.Text = "";
            this.txtNewPassword.Text = "";
            this.txtConfirmPassword.Text = "";
            this.txtOldPassword.Focus();
        }
    }
}
