/*
 * Lets the user edit the single settings row of the time recorder: three stamping rules as check
 * boxes, and the closing month and day as drop-down lists. The constructor wraps row 0 of the
 * settings table and fills the lists. On load, DisplayData copies the row into the controls. Any
 * control change raises the parent form's AppMasterChanged flag. Register copies the controls back
 * into the row with SetData, writes five columns to the database and refreshes the recorder form's
 * buttons. Cancel reloads the controls from the row.
 */
using Elrorex.Common.DB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SysaTec
{
    public class AppMasterCtrl : UserControl
    {
        private Button btnCancel;
        private Button btnUpdate;
        private Container components;
        /// <summary>
        /// Shared application data: the dataset, the connection string and the recorder form, all
        /// reached through SysaTecData.GetInstance().
        /// </summary>
        private SysaTecData dataCommon;
        /// <summary>
        /// Wraps row 0 of the settings table. SetData writes into it and DisplayData reads from it,
        /// so this row is the one source for both.
        /// </summary>
        private DBData dataAppMaster;
        private GroupBox groupBox1;
        private CheckBox chkDoubleActionNotAllowed;
        private CheckBox chkUnregisteredFelicaNotAllowed;
        private GroupBox groupBox2;
        private ComboBox cmbCloseDay;
        private Label label2;
        private ComboBox cmbCloseMonth;
        private Label label6;
        private CheckBox chkGaishutsuNotUsed;
        /// <summary>
        /// Owner form whose AppMasterChanged flag tracks unsaved edits in this control.
        /// </summary>
        private MasterMaintenanceForm frmParent;

        public AppMasterCtrl(MasterMaintenanceForm parentForm)
        {
            this.InitializeComponent();
            this.dataCommon = SysaTecData.GetInstance();
            this.frmParent = parentForm;

            // Assumes the settings table already holds at least one row; only the first row is
            // read or edited here.
            this.dataAppMaster = new DBData(this.dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);

            // These list texts must match the case labels in SetData and the texts set in
            // DisplayData, because text and stored number are mapped by string comparison.
            this.cmbCloseMonth.Items.Add("当月");
            this.cmbCloseMonth.Items.Add("翌月");
            this.cmbCloseDay.Items.Add("5");
            this.cmbCloseDay.Items.Add("10");
            this.cmbCloseDay.Items.Add("15");
            this.cmbCloseDay.Items.Add("20");
            this.cmbCloseDay.Items.Add("25");
            // 末 stands for the month end and is stored as 99.
            this.cmbCloseDay.Items.Add("末");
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
            this.groupBox1 = new GroupBox();
            this.chkDoubleActionNotAllowed = new CheckBox();
            this.chkUnregisteredFelicaNotAllowed = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.cmbCloseDay = new ComboBox();
            this.label2 = new Label();
            this.cmbCloseMonth = new ComboBox();
            this.label6 = new Label();
            this.chkGaishutsuNotUsed = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.btnCancel.Location = new Point(312, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "中止";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnUpdate.Location = new Point(232, 240);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(75, 23);
            this.btnUpdate.TabIndex = 9;
            this.btnUpdate.Text = "登録";
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.groupBox1.Controls.Add(this.chkGaishutsuNotUsed);
            this.groupBox1.Controls.Add(this.chkDoubleActionNotAllowed);
            this.groupBox1.Controls.Add(this.chkUnregisteredFelicaNotAllowed);
            this.groupBox1.Location = new Point(13, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(374, 89);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "打刻";
            this.chkDoubleActionNotAllowed.AutoSize = true;
            this.chkDoubleActionNotAllowed.Location = new Point(18, 40);
            this.chkDoubleActionNotAllowed.Name = "chkDoubleActionNotAllowed";
            this.chkDoubleActionNotAllowed.Size = new Size(203, 16);
            this.chkDoubleActionNotAllowed.TabIndex = 13;
            this.chkDoubleActionNotAllowed.Text = "同一日付範囲での再入力を認めない";
            this.chkDoubleActionNotAllowed.UseVisualStyleBackColor = true;
            this.chkDoubleActionNotAllowed.CheckedChanged += new EventHandler(this.chkDoubleActionNotAllowed_CheckedChanged);
            this.chkUnregisteredFelicaNotAllowed.AutoSize = true;
            this.chkUnregisteredFelicaNotAllowed.Location = new Point(18, 18);
            this.chkUnregisteredFelicaNotAllowed.Name = "chkUnregisteredFelicaNotAllowed";
            this.chkUnregisteredFelicaNotAllowed.Size = new Size(234, 16);
            this.chkUnregisteredFelicaNotAllowed.TabIndex = 12;
            this.chkUnregisteredFelicaNotAllowed.Text = "登録されていないFeliCaでの打刻を認めない";
            this.chkUnregisteredFelicaNotAllowed.UseVisualStyleBackColor = true;
            this.chkUnregisteredFelicaNotAllowed.CheckedChanged += new EventHandler(this.chkUnregisteredFelicaNotAllowed_CheckedChanged);
            this.groupBox2.Controls.Add(this.cmbCloseDay);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cmbCloseMonth);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new Point(13, 121);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(374, 54);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "出力";
            this.cmbCloseDay.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCloseDay.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.cmbCloseDay.Location = new Point(186, 18);
            this.cmbCloseDay.Name = "cmbCloseDay";
            this.cmbCloseDay.Size = new Size(48, 21);
            this.cmbCloseDay.TabIndex = 6;
            this.cmbCloseDay.SelectedIndexChanged += new EventHandler(this.cmbCloseDay_SelectedIndexChanged);
            this.label2.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label2.Location = new Point(234, 18);
            this.label2.Name = "label2";
            this.label2.Size = new Size(24, 20);
            this.label2.TabIndex = 7;
            this.label2.Text = "日";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.cmbCloseMonth.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCloseMonth.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.cmbCloseMonth.Location = new Point(122, 18);
            this.cmbCloseMonth.Name = "cmbCloseMonth";
            this.cmbCloseMonth.Size = new Size(64, 21);
            this.cmbCloseMonth.TabIndex = 5;
            this.cmbCloseMonth.SelectedIndexChanged += new EventHandler(this.cmbCloseMonth_SelectedIndexChanged);
            this.label6.BackColor = Color.Teal;
            this.label6.BorderStyle = BorderStyle.Fixed3D;
            this.label6.Font = new Font("MS UI Gothic", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.label6.ForeColor = Color.White;
            this.label6.Location = new Point(18, 18);
            this.label6.Name = "label6";
            this.label6.Size = new Size(100, 20);
            this.label6.TabIndex = 4;
            this.label6.Text = "締\u3000\u3000日";
            this.label6.TextAlign = ContentAlignment.MiddleCenter;
            this.chkGaishutsuNotUsed.AutoSize = true;
            this.chkGaishutsuNotUsed.Location = new Point(18, 62);
            this.chkGaishutsuNotUsed.Name = "chkGaishutsuNotUsed";
            this.chkGaishutsuNotUsed.Size = new Size(140, 16);
            this.chkGaishutsuNotUsed.TabIndex = 14;
            this.chkGaishutsuNotUsed.Text = "外出・再入を使用しない";
            this.chkGaishutsuNotUsed.UseVisualStyleBackColor = true;
            this.chkGaishutsuNotUsed.CheckedChanged += new EventHandler(this.chkGaishutsuNotUsed_CheckedChanged);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnUpdate);
            base.Name = "AppMasterCtrl";
            base.Size = new Size(400, 271);
            base.Load += new EventHandler(this.AppMasterCtrl_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void AppMasterCtrl_Load(object sender, EventArgs e)
        {
            this.DisplayData();
            // DisplayData changes Checked and Text, which fires the change handlers and sets the
            // flag to true. Clearing it afterwards makes a freshly loaded screen count as
            // unchanged.
            this.frmParent.AppMasterChanged = false;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "登録しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (!this.UpdateCheck())
                {
                    return;
                }
                // The row must be filled first, because UpdateDataSet writes from the dataset, not
                // from the controls.
                this.SetData();
                DBManager dbm = new DBManager(this.dataCommon.ConnectionString);
                // Updates the five setting columns of the settings table, matching rows by 区分.
                DBUpdateQuery query = new DBUpdateQuery("T設定マスタ");
                query.AddParam("締月");
                query.AddParam("締日");
                query.AddParam("未登録使用不可");
                query.AddParam("二重入力不可");
                query.AddParam("外出再入使用不可");
                query.AddFrom("T設定マスタ");
                query.AddWhere("区分");
                dbm.UpdateDataSet(this.dataCommon.dsTimeRecorder, query);
                // Refreshes the recorder form's shift and other buttons so they reflect the saved
                // settings.
                this.dataCommon.TimeRecorderForm.SetShiftButtons();
                this.dataCommon.TimeRecorderForm.SetButtons();
                this.cmbCloseMonth.Focus();
                this.frmParent.AppMasterChanged = false;
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "入力を中止しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Reloads from the row, which still holds the last saved values because only
                // SetData writes to it. The reload fires the change handlers, so the flag is
                // cleared after it.
                this.DisplayData();
                this.cmbCloseMonth.Focus();
                this.frmParent.AppMasterChanged = false;
            }
        }
        private bool UpdateCheck()
        {
            return true;
        }
        /// <summary>
        /// Copies control state into the row. Check boxes become 1 or 0, the month text becomes 0
        /// for 当月 or 1 for 翌月, and the day text becomes its number. A text that matches no case
        /// leaves that column unchanged.
        /// </summary>
        private void SetData()
        {
            if (this.chkUnregisteredFelicaNotAllowed.Checked)
            {
                this.dataAppMaster.SetInteger("未登録使用不可", 1);
            }
            else
            {
                this.dataAppMaster.SetInteger("未登録使用不可", 0);
            }
            if (this.chkDoubleActionNotAllowed.Checked)
            {
                this.dataAppMaster.SetInteger("二重入力不可", 1);
            }
            else
            {
                this.dataAppMaster.SetInteger("二重入力不可", 0);
            }

            if (this.chkGaishutsuNotUsed.Checked)
            {
                this.dataAppMaster.SetInteger("外出再入使用不可", 1);
            }
            else
            {
                this.dataAppMaster.SetInteger("外出再入使用不可", 0);
            }
            switch (this.cmbCloseMonth.Text)
            {
                case "当月":
                    this.dataAppMaster.SetInteger("締月", 0);
                    break;

                case "翌月":
                    this.dataAppMaster.SetInteger("締月", 1);
                    break;
            }
            // Example: choosing 15 stores 15, and choosing 末 stores 99.
            switch (this.cmbCloseDay.Text)
            {
                case "5":
                    this.dataAppMaster.SetInteger("締日", 5);
                    return;

                case "10":
                    this.dataAppMaster.SetInteger("締日", 10);
                    return;

                case "15":
                    this.dataAppMaster.SetInteger("締日", 15);
                    return;

                case "20":
                    this.dataAppMaster.SetInteger("締日", 20);
                    return;

                case "25":
                    this.dataAppMaster.SetInteger("締日", 25);
                    return;

                case "末":
                    this.dataAppMaster.SetInteger("締日", 99);
                    return;
            }
        }
        /// <summary>
        /// Reverse of SetData: a flag value of 1 checks the box, and any other value clears it.
        /// </summary>
        private void DisplayData()
        {
            if (this.dataAppMaster.GetInteger("未登録使用不可") == 1)
            {
                this.chkUnregisteredFelicaNotAllowed.Checked = true;
            }
            else
            {
                this.chkUnregisteredFelicaNotAllowed.Checked = false;
            }
            if (this.dataAppMaster.GetInteger("二重入力不可") == 1)
            {
                this.chkDoubleActionNotAllowed.Checked = true;
            }
            else
            {
                this.chkDoubleActionNotAllowed.Checked = false;
            }
            if (this.dataAppMaster.GetInteger("外出再入使用不可") == 1)
            {
                this.chkGaishutsuNotUsed.Checked = true;
            }
            else
            {
                this.chkGaishutsuNotUsed.Checked = false;
            }

            int intCloseMonth = this.dataAppMaster.GetInteger("締月");
            // Only 0 and 1 are mapped; any other stored month leaves the list's current text as it
            // is.
            if (intCloseMonth != 0)
            {
                if (intCloseMonth == 1)
                {
                    this.cmbCloseMonth.Text = "翌月";
                }
            }
            else
            {
                this.cmbCloseMonth.Text = "当月";
            }
            int intCloseDay = this.dataAppMaster.GetInteger("締日");
            // 99 maps back to 末. Other values are shown as their digits, so 20 becomes "20" and
            // selects the matching list item.
            if (intCloseDay == 99)
            {
                this.cmbCloseDay.Text = "末";
            }
            else
            {
                this.cmbCloseDay.Text = Convert.ToString(intCloseDay);
            }
        }
        /// <summary>
        /// Each change handler marks the parent as holding unsaved edits.
        /// </summary>
        private void cmbCloseMonth_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.frmParent.AppMasterChanged = true;
        }

        private void cmbCloseDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.frmParent.AppMasterChanged = true;
        }

        private void chkGaishutsuNotUsed_CheckedChanged(object sender, EventArgs e)
        {
            this.frmParent.AppMasterChanged = true;
        }

        private void chkUnregisteredFelicaNotAllowed_CheckedChanged(object sender, EventArgs e)
        {
            this.frmParent.AppMasterChanged = true;
            // Keeps the rule that refusing double entry also refuses unregistered FeliCa cards.
            // Unchecking this box while double entry is refused checks it again at once.
            if (this.chkDoubleActionNotAllowed.Checked)
            {
                this.chkUnregisteredFelicaNotAllowed.Checked = true;
            }
        }

        private void chkDoubleActionNotAllowed_CheckedChanged(object sender, EventArgs e)
        {
            this.frmParent.AppMasterChanged = true;
            // Checking double-entry refusal forces the unregistered-card refusal on; unchecking it
            // leaves that box as it is.
            if (this.chkDoubleActionNotAllowed.Checked)
            {
                this.chkUnregisteredFelicaNotAllowed.Checked = true;
            }
        }
    }
}
