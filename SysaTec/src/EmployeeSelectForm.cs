/*
 * Shows a modal picker in which the user first chooses a group and then an employee, and returns
 * the chosen employee's number in EmployeeCode with DialogResult.OK. On Load, GetData reads two
 * tables into one DataSet. The designer-created buttons are then gathered into two static arrays
 * by field name, and the first page of groups is drawn. Clicking a group filters the employee
 * table's default view by group code and pages it onto 18 buttons. Paging keeps a zero-based page
 * index per list, and each redraw recomputes visibility and the Prev/Next enabled states.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SysaTec
{
    public class EmployeeSelectForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Six group slots per page; the array is static, so every instance of the form shares it
        /// and each Load refills it with that instance's buttons.
        /// </summary>
        private static System.Int32 intGroupButtonNum = 6;
        private static System.String strGroupButtonName = "btnGroup";
        private static System.Windows.Forms.Button[] btnGroup = new Button[intGroupButtonNum];

        /// <summary>
        /// Eighteen employee slots per page, laid out by the designer as six rows of three.
        /// </summary>
        private static System.Int32 intEmployeeButtonNum = 18;
        private static System.String strEmployeeButtonName = "btnEmployee";
        private static System.Windows.Forms.Button[] btnEmployee = new Button[intEmployeeButtonNum];

        private System.Windows.Forms.Button btnGroup1;
        private System.Windows.Forms.Button btnGroup2;
        private System.Windows.Forms.Button btnGroup3;
        private System.Windows.Forms.Button btnGroup4;
        private System.Windows.Forms.Button btnGroup5;
        private System.Windows.Forms.Button btnGroup6;

        private System.Windows.Forms.Button btnEmployee1;
        private System.Windows.Forms.Button btnEmployee2;
        private System.Windows.Forms.Button btnEmployee3;
        private System.Windows.Forms.Button btnEmployee4;
        private System.Windows.Forms.Button btnEmployee5;
        private System.Windows.Forms.Button btnEmployee6;
        private System.Windows.Forms.Button btnEmployee7;
        private System.Windows.Forms.Button btnEmployee8;
        private System.Windows.Forms.Button btnEmployee9;
        private System.Windows.Forms.Button btnEmployee10;
        private System.Windows.Forms.Button btnEmployee11;
        private System.Windows.Forms.Button btnEmployee12;
        private System.Windows.Forms.Button btnEmployee13;
        private System.Windows.Forms.Button btnEmployee14;
        private System.Windows.Forms.Button btnEmployee15;
        private System.Windows.Forms.Button btnEmployee16;
        private System.Windows.Forms.Button btnEmployee17;
        private System.Windows.Forms.Button btnEmployee18;

        private System.Windows.Forms.Button btnGroupPrev;
        private System.Windows.Forms.Button btnGroupNext;
        private System.Windows.Forms.Button btnEmployeePrev;
        private System.Windows.Forms.Button btnEmployeeNext;

        private System.Windows.Forms.Button btnCancel;

        private System.Windows.Forms.Label lblRecordingAction;
        private System.Windows.Forms.Label lblGroupPageNo;
        private System.Windows.Forms.Label lblEmployeePageNo;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set only in btnEmployees_Click, just before DialogResult becomes OK; otherwise it keeps
        /// its default.
        /// </summary>
        public String EmployeeCode;

        private SysaTecData dataCommon;
        private DataSet ds;
        private DataView dataGroupView;
        private DataView dataEmployeeView;
        /// <summary>
        /// Zero-based page indexes; the page labels show index + 1.
        /// </summary>
        private Int32 intGroupPage;
        private Int32 intEmployeePage;

        /// <summary>
        /// Index into dataCommon.propRecordingActionButton, used on Load for the caption and colour
        /// of the header label.
        /// </summary>
        private Int32 RecordingAction;

        public EmployeeSelectForm(Int32 recordingAction)
        {
            InitializeComponent();
            dataCommon = SysaTecData.GetInstance();
            RecordingAction = recordingAction;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnGroupPrev = new System.Windows.Forms.Button();
            this.btnGroupNext = new System.Windows.Forms.Button();
            this.btnEmployee7 = new System.Windows.Forms.Button();
            this.btnEmployee10 = new System.Windows.Forms.Button();
            this.btnEmployee13 = new System.Windows.Forms.Button();
            this.btnEmployee16 = new System.Windows.Forms.Button();
            this.btnGroup3 = new System.Windows.Forms.Button();
            this.btnEmployee8 = new System.Windows.Forms.Button();
            this.btnEmployee9 = new System.Windows.Forms.Button();
            this.btnEmployee11 = new System.Windows.Forms.Button();
            this.btnEmployee14 = new System.Windows.Forms.Button();
            this.btnEmployee17 = new System.Windows.Forms.Button();
            this.btnEmployee6 = new System.Windows.Forms.Button();
            this.btnEmployee5 = new System.Windows.Forms.Button();
            this.btnEmployee4 = new System.Windows.Forms.Button();
            this.btnGroup5 = new System.Windows.Forms.Button();
            this.btnGroup6 = new System.Windows.Forms.Button();
            this.btnEmployee12 = new System.Windows.Forms.Button();
            this.btnEmployee15 = new System.Windows.Forms.Button();
            this.btnEmployee18 = new System.Windows.Forms.Button();
            this.btnGroup4 = new System.Windows.Forms.Button();
            this.btnGroup2 = new System.Windows.Forms.Button();
            this.btnEmployee3 = new System.Windows.Forms.Button();
            this.btnEmployee1 = new System.Windows.Forms.Button();
            this.btnGroup1 = new System.Windows.Forms.Button();
            this.btnEmployee2 = new System.Windows.Forms.Button();
            this.btnEmployeeNext = new System.Windows.Forms.Button();
            this.btnEmployeePrev = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblRecordingAction = new System.Windows.Forms.Label();
            this.lblGroupPageNo = new System.Windows.Forms.Label();
            this.lblEmployeePageNo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCancel.Location = new System.Drawing.Point(516, 488);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(168, 52);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "キャンセル";
            // 
            // btnGroupPrev
            // 
            this.btnGroupPrev.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroupPrev.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroupPrev.Location = new System.Drawing.Point(36, 488);
            this.btnGroupPrev.Name = "btnGroupPrev";
            this.btnGroupPrev.Size = new System.Drawing.Size(56, 52);
            this.btnGroupPrev.TabIndex = 7;
            this.btnGroupPrev.Text = "前へ";
            this.btnGroupPrev.Click += new System.EventHandler(this.btnGroupPrev_Click);
            // 
            // btnGroupNext
            // 
            this.btnGroupNext.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroupNext.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroupNext.Location = new System.Drawing.Point(148, 488);
            this.btnGroupNext.Name = "btnGroupNext";
            this.btnGroupNext.Size = new System.Drawing.Size(56, 52);
            this.btnGroupNext.TabIndex = 8;
            this.btnGroupNext.Text = "次へ";
            this.btnGroupNext.Click += new System.EventHandler(this.btnGroupNext_Click);
            // 
            // btnEmployee7
            // 
            this.btnEmployee7.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee7.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee7.Location = new System.Drawing.Point(236, 248);
            this.btnEmployee7.Name = "btnEmployee7";
            this.btnEmployee7.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee7.TabIndex = 15;
            this.btnEmployee7.Visible = false;
            // 
            // btnEmployee10
            // 
            this.btnEmployee10.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee10.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee10.Location = new System.Drawing.Point(236, 308);
            this.btnEmployee10.Name = "btnEmployee10";
            this.btnEmployee10.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee10.TabIndex = 18;
            this.btnEmployee10.Visible = false;
            // 
            // btnEmployee13
            // 
            this.btnEmployee13.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee13.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee13.Location = new System.Drawing.Point(236, 368);
            this.btnEmployee13.Name = "btnEmployee13";
            this.btnEmployee13.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee13.TabIndex = 21;
            this.btnEmployee13.Visible = false;
            // 
            // btnEmployee16
            // 
            this.btnEmployee16.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee16.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee16.Location = new System.Drawing.Point(236, 428);
            this.btnEmployee16.Name = "btnEmployee16";
            this.btnEmployee16.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee16.TabIndex = 24;
            this.btnEmployee16.Visible = false;
            // 
            // btnGroup3
            // 
            this.btnGroup3.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroup3.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroup3.Location = new System.Drawing.Point(36, 248);
            this.btnGroup3.Name = "btnGroup3";
            this.btnGroup3.Size = new System.Drawing.Size(168, 52);
            this.btnGroup3.TabIndex = 3;
            // 
            // btnEmployee8
            // 
            this.btnEmployee8.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee8.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee8.Location = new System.Drawing.Point(412, 248);
            this.btnEmployee8.Name = "btnEmployee8";
            this.btnEmployee8.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee8.TabIndex = 16;
            this.btnEmployee8.Visible = false;
            // 
            // btnEmployee9
            // 
            this.btnEmployee9.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee9.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee9.Location = new System.Drawing.Point(588, 248);
            this.btnEmployee9.Name = "btnEmployee9";
            this.btnEmployee9.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee9.TabIndex = 17;
            this.btnEmployee9.Visible = false;
            // 
            // btnEmployee11
            // 
            this.btnEmployee11.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee11.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee11.Location = new System.Drawing.Point(412, 308);
            this.btnEmployee11.Name = "btnEmployee11";
            this.btnEmployee11.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee11.TabIndex = 19;
            this.btnEmployee11.Visible = false;
            // 
            // btnEmployee14
            // 
            this.btnEmployee14.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee14.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee14.Location = new System.Drawing.Point(412, 368);
            this.btnEmployee14.Name = "btnEmployee14";
            this.btnEmployee14.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee14.TabIndex = 22;
            this.btnEmployee14.Visible = false;
            // 
            // btnEmployee17
            // 
            this.btnEmployee17.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee17.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee17.Location = new System.Drawing.Point(412, 428);
            this.btnEmployee17.Name = "btnEmployee17";
            this.btnEmployee17.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee17.TabIndex = 25;
            this.btnEmployee17.Visible = false;
            // 
            // btnEmployee6
            // 
            this.btnEmployee6.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee6.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee6.Location = new System.Drawing.Point(588, 188);
            this.btnEmployee6.Name = "btnEmployee6";
            this.btnEmployee6.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee6.TabIndex = 14;
            this.btnEmployee6.Visible = false;
            // 
            // btnEmployee5
            // 
            this.btnEmployee5.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee5.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee5.Location = new System.Drawing.Point(412, 188);
            this.btnEmployee5.Name = "btnEmployee5";
            this.btnEmployee5.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee5.TabIndex = 13;
            this.btnEmployee5.Visible = false;
            // 
            // btnEmployee4
            // 
            this.btnEmployee4.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee4.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee4.Location = new System.Drawing.Point(236, 188);
            this.btnEmployee4.Name = "btnEmployee4";
            this.btnEmployee4.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee4.TabIndex = 12;
            this.btnEmployee4.Visible = false;
            // 
            // btnGroup5
            // 
            this.btnGroup5.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroup5.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroup5.Location = new System.Drawing.Point(36, 368);
            this.btnGroup5.Name = "btnGroup5";
            this.btnGroup5.Size = new System.Drawing.Size(168, 52);
            this.btnGroup5.TabIndex = 5;
            // 
            // btnGroup6
            // 
            this.btnGroup6.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroup6.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroup6.Location = new System.Drawing.Point(36, 428);
            this.btnGroup6.Name = "btnGroup6";
            this.btnGroup6.Size = new System.Drawing.Size(168, 52);
            this.btnGroup6.TabIndex = 6;
            // 
            // btnEmployee12
            // 
            this.btnEmployee12.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee12.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee12.Location = new System.Drawing.Point(588, 308);
            this.btnEmployee12.Name = "btnEmployee12";
            this.btnEmployee12.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee12.TabIndex = 20;
            this.btnEmployee12.Visible = false;
            // 
            // btnEmployee15
            // 
            this.btnEmployee15.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee15.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee15.Location = new System.Drawing.Point(588, 368);
            this.btnEmployee15.Name = "btnEmployee15";
            this.btnEmployee15.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee15.TabIndex = 23;
            this.btnEmployee15.Visible = false;
            // 
            // btnEmployee18
            // 
            this.btnEmployee18.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee18.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee18.Location = new System.Drawing.Point(588, 428);
            this.btnEmployee18.Name = "btnEmployee18";
            this.btnEmployee18.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee18.TabIndex = 26;
            this.btnEmployee18.Visible = false;
            // 
            // btnGroup4
            // 
            this.btnGroup4.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroup4.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroup4.Location = new System.Drawing.Point(36, 308);
            this.btnGroup4.Name = "btnGroup4";
            this.btnGroup4.Size = new System.Drawing.Size(168, 52);
            this.btnGroup4.TabIndex = 4;
            // 
            // btnGroup2
            // 
            this.btnGroup2.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroup2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroup2.Location = new System.Drawing.Point(36, 188);
            this.btnGroup2.Name = "btnGroup2";
            this.btnGroup2.Size = new System.Drawing.Size(168, 52);
            this.btnGroup2.TabIndex = 2;
            // 
            // btnEmployee3
            // 
            this.btnEmployee3.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee3.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee3.Location = new System.Drawing.Point(588, 128);
            this.btnEmployee3.Name = "btnEmployee3";
            this.btnEmployee3.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee3.TabIndex = 11;
            this.btnEmployee3.Visible = false;
            // 
            // btnEmployee1
            // 
            this.btnEmployee1.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee1.Location = new System.Drawing.Point(236, 128);
            this.btnEmployee1.Name = "btnEmployee1";
            this.btnEmployee1.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee1.TabIndex = 9;
            this.btnEmployee1.Visible = false;
            // 
            // btnGroup1
            // 
            this.btnGroup1.BackColor = System.Drawing.SystemColors.Control;
            this.btnGroup1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnGroup1.Location = new System.Drawing.Point(36, 128);
            this.btnGroup1.Name = "btnGroup1";
            this.btnGroup1.Size = new System.Drawing.Size(168, 52);
            this.btnGroup1.TabIndex = 1;
            // 
            // btnEmployee2
            // 
            this.btnEmployee2.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployee2.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployee2.Location = new System.Drawing.Point(412, 128);
            this.btnEmployee2.Name = "btnEmployee2";
            this.btnEmployee2.Size = new System.Drawing.Size(168, 52);
            this.btnEmployee2.TabIndex = 10;
            this.btnEmployee2.Visible = false;
            // 
            // btnEmployeeNext
            // 
            this.btnEmployeeNext.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployeeNext.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployeeNext.Location = new System.Drawing.Point(437, 488);
            this.btnEmployeeNext.Name = "btnEmployeeNext";
            this.btnEmployeeNext.Size = new System.Drawing.Size(71, 52);
            this.btnEmployeeNext.TabIndex = 28;
            this.btnEmployeeNext.Text = "次へ";
            this.btnEmployeeNext.Click += new System.EventHandler(this.btnEmployeeNext_Click);
            // 
            // btnEmployeePrev
            // 
            this.btnEmployeePrev.BackColor = System.Drawing.SystemColors.Control;
            this.btnEmployeePrev.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnEmployeePrev.Location = new System.Drawing.Point(308, 488);
            this.btnEmployeePrev.Name = "btnEmployeePrev";
            this.btnEmployeePrev.Size = new System.Drawing.Size(71, 52);
            this.btnEmployeePrev.TabIndex = 27;
            this.btnEmployeePrev.Text = "前へ";
            this.btnEmployeePrev.Click += new System.EventHandler(this.btnEmployeePrev_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(236, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(520, 24);
            this.label1.TabIndex = 39;
            this.label1.Text = "②氏名を選択";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Orange;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(24, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(192, 460);
            this.label2.TabIndex = 40;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Orange;
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(224, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(544, 460);
            this.label3.TabIndex = 41;
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(36, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(168, 24);
            this.label4.TabIndex = 42;
            this.label4.Text = "①グループを選択";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRecordingAction
            // 
            this.lblRecordingAction.BackColor = System.Drawing.Color.Orange;
            this.lblRecordingAction.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblRecordingAction.Font = new System.Drawing.Font("MS UI Gothic", 39.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblRecordingAction.Location = new System.Drawing.Point(280, 10);
            this.lblRecordingAction.Name = "lblRecordingAction";
            this.lblRecordingAction.Size = new System.Drawing.Size(232, 68);
            this.lblRecordingAction.TabIndex = 43;
            this.lblRecordingAction.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lblGroupPageNo
            // 
            this.lblGroupPageNo.BackColor = System.Drawing.SystemColors.Control;
            this.lblGroupPageNo.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblGroupPageNo.Location = new System.Drawing.Point(94, 488);
            this.lblGroupPageNo.Name = "lblGroupPageNo";
            this.lblGroupPageNo.Size = new System.Drawing.Size(52, 52);
            this.lblGroupPageNo.TabIndex = 44;
            this.lblGroupPageNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEmployeePageNo
            // 
            this.lblEmployeePageNo.BackColor = System.Drawing.SystemColors.Control;
            this.lblEmployeePageNo.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblEmployeePageNo.Location = new System.Drawing.Point(381, 488);
            this.lblEmployeePageNo.Name = "lblEmployeePageNo";
            this.lblEmployeePageNo.Size = new System.Drawing.Size(54, 52);
            this.lblEmployeePageNo.TabIndex = 45;
            this.lblEmployeePageNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EmployeeSelectForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.BackColor = System.Drawing.Color.DarkGreen;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.lblEmployeePageNo);
            this.Controls.Add(this.lblGroupPageNo);
            this.Controls.Add(this.lblRecordingAction);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnEmployeeNext);
            this.Controls.Add(this.btnEmployeePrev);
            this.Controls.Add(this.btnGroup4);
            this.Controls.Add(this.btnGroup2);
            this.Controls.Add(this.btnEmployee12);
            this.Controls.Add(this.btnEmployee15);
            this.Controls.Add(this.btnEmployee18);
            this.Controls.Add(this.btnEmployee6);
            this.Controls.Add(this.btnEmployee5);
            this.Controls.Add(this.btnEmployee4);
            this.Controls.Add(this.btnGroup5);
            this.Controls.Add(this.btnGroup6);
            this.Controls.Add(this.btnEmployee8);
            this.Controls.Add(this.btnEmployee9);
            this.Controls.Add(this.btnEmployee11);
            this.Controls.Add(this.btnEmployee14);
            this.Controls.Add(this.btnEmployee17);
            this.Controls.Add(this.btnEmployee7);
            this.Controls.Add(this.btnEmployee10);
            this.Controls.Add(this.btnEmployee13);
            this.Controls.Add(this.btnEmployee16);
            this.Controls.Add(this.btnGroup3);
            this.Controls.Add(this.btnGroupNext);
            this.Controls.Add(this.btnGroupPrev);
            this.Controls.Add(this.btnEmployee2);
            this.Controls.Add(this.btnGroup1);
            this.Controls.Add(this.btnEmployee3);
            this.Controls.Add(this.btnEmployee1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "EmployeeSelectForm";
            this.Text = "氏名選択";
            this.Load += new System.EventHandler(this.EmployeeSelectForm_Load);
            this.ResumeLayout(false);
        }

        private void EmployeeSelectForm_Load(object sender, System.EventArgs e)
        {
            // Centres the form on the first screen in AllScreens, not necessarily the screen the
            // owner is on.
            this.Left = (Screen.AllScreens[0].Bounds.Width - this.Width) / 2;
            this.Top = (Screen.AllScreens[0].Bounds.Height - this.Height) / 2;

            lblRecordingAction.Text = dataCommon.propRecordingActionButton[RecordingAction].Caption;
            lblRecordingAction.BackColor = dataCommon.propRecordingActionButton[RecordingAction].BackColor;

            for (Int32 i = 0; i < intGroupButtonNum; i++)
            {
                // Slot i holds the field named "btnGroup" + (i + 1), so btnGroup1 is slot 0; the
                // cast fails if a field is renamed.
                btnGroup[i] = (Button)FindControlByFieldName(this, strGroupButtonName + (i + 1).ToString());
                btnGroup[i].Click += new System.EventHandler(this.btnGroups_Click);
            }

            for (Int32 i = 0; i < intEmployeeButtonNum; i++)
            {
                btnEmployee[i] = (Button)FindControlByFieldName(this, strEmployeeButtonName + (i + 1).ToString());
                btnEmployee[i].Click += new System.EventHandler(this.btnEmployees_Click);
            }

            // GetData must run before SetGroupButton, which reads dataGroupView; employee paging
            // stays disabled because no group has been chosen yet.
            GetData();
            intGroupPage = 0;
            intEmployeePage = 0;
            SetGroupButton();
            btnEmployeePrev.Enabled = false;
            btnEmployeeNext.Enabled = false;
        }

        private void GetData()
        {
            try
            {
                Elrorex.Common.DB.DBManager dbManager = new Elrorex.Common.DB.DBManager(dataCommon.ConnectionString);

                ds = new DataSet();

                Elrorex.Common.DB.DBSelectQuery query = new Elrorex.Common.DB.DBSelectQuery("グループマスタ");
                // One row per group code found among employees whose 在職区分 is not '3', with its
                // name taken from the group master by left join.
                query.AddFrom("(SELECT EEM.グループコード, グループ名称 FROM ((SELECT * FROM T社員マスタ WHERE 在職区分 <> '3') EEM LEFT JOIN Tグループマスタ WM ON EEM.グループコード = WM.グループコード) GROUP BY EEM.グループコード, グループ名称)");
                query.AddOrder("グループコード");
                dbManager.GetDataSet(ds, query);
                dataGroupView = ds.Tables["グループマスタ"].DefaultView;

                // Clears the query so the same object can fill a second table, 社員マスタ, into the
                // same DataSet.
                query.Clear();

                query.Name = "社員マスタ";
                query.AddFrom("T社員マスタ");
                query.AddWhere("在職区分 <> '3'");
                query.AddOrder("フリガナ");
                dbManager.GetDataSet(ds, query);
                // Left null until a group is clicked; btnEmployees_Click returns early while it is
                // null.
                dataEmployeeView = null;

            }
            catch (Exception)
            {
                // An empty DataView has Count 0, so SetGroupButton hides all six group buttons and
                // disables both group arrows.
                MessageBox.Show(this, "社員データを取得できませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dataGroupView = new DataView();
            }
        }

        private void SetGroupButton()
        {
            lblGroupPageNo.Text = (intGroupPage + 1).ToString();

            // Rows from this page onward. For example, with 14 groups page 0 gives 14 (six shown,
            // Next on), page 1 gives 8 (six shown, Next on) and page 2 gives 2 (two shown, Next
            // off).
            Int32 intCount = dataGroupView.Count - intGroupPage * intGroupButtonNum;

            for (Int32 i = 0; i < intGroupButtonNum; i++)
            {
                if (i < intCount)
                {
                    btnGroup[i].Text = (String)dataGroupView[intGroupPage * intGroupButtonNum + i]["グループ名称"];
                    btnGroup[i].Visible = true;
                }
                else
                {
                    btnGroup[i].Visible = false;
                }
            }
            // Prev and Next are the only way to change the page, so these Enabled states are what
            // keep intGroupPage within the data.
            if (intGroupPage > 0)
            {
                btnGroupPrev.Enabled = true;
            }
            else
            {
                btnGroupPrev.Enabled = false;
            }
            if (intCount > intGroupButtonNum)
            {
                btnGroupNext.Enabled = true;
            }
            else
            {
                btnGroupNext.Enabled = false;
            }
        }

        private void SetEmployeeButton()
        {
            lblEmployeePageNo.Text = (intEmployeePage + 1).ToString();

            // Same scheme as the group list with 18 slots. For example, 20 employees give 20 on
            // page 0 (Next on) and 2 on page 1.
            Int32 intCount = dataEmployeeView.Count - intEmployeePage * intEmployeeButtonNum;

            for (Int32 i = 0; i < intEmployeeButtonNum; i++)
            {
                if (i < intCount)
                {
                    btnEmployee[i].Text = (String)dataEmployeeView[intEmployeePage * intEmployeeButtonNum + i]["氏名"];
                    btnEmployee[i].Visible = true;
                }
                else
                {
                    btnEmployee[i].Visible = false;
                }
            }
            if (intEmployeePage > 0)
            {
                btnEmployeePrev.Enabled = true;
            }
            else
            {
                btnEmployeePrev.Enabled = false;
            }
            if (intCount > intEmployeeButtonNum)
            {
                btnEmployeeNext.Enabled = true;
            }
            else
            {
                btnEmployeeNext.Enabled = false;
            }
        }

        private void btnGroups_Click(System.Object sender, System.EventArgs e)
        {
            if (dataGroupView == null || dataGroupView.Count == 0)
            {
                return;
            }

            // The clicked slot is found by comparing sender with each array entry, and its row is
            // page × 6 + slot.
            Int32 intPos = -1;

            for (Int32 i = 0; i < btnGroup.Length; i++)
            {
                if (btnGroup[i].Equals(sender))
                {
                    intPos = i;
                    break;
                }
            }
            // Guards against a click on a slot past the last row.
            if (intGroupPage * intGroupButtonNum + intPos >= dataGroupView.Count)
            {
                return;
            }

            String strGroupCode = (String)dataGroupView[intGroupPage * intGroupButtonNum + intPos]["グループコード"];

            // The filter is set on the table's DefaultView, so choosing another group replaces the
            // previous filter rather than narrowing it.
            dataEmployeeView = ds.Tables["社員マスタ"].DefaultView;
            // A single quote in the code is doubled so the DataView filter expression keeps the
            // whole code inside its string literal.
            dataEmployeeView.RowFilter = "グループコード = '" + strGroupCode.Replace("'", "''") + "'";

            // Each new group restarts employee paging at the first page.
            intEmployeePage = 0;
            SetEmployeeButton();
        }

        private void btnEmployees_Click(System.Object sender, System.EventArgs e)
        {
            if (dataEmployeeView == null || dataEmployeeView.Count == 0)
            {
                return;
            }

            Int32 intPos = -1;

            for (Int32 i = 0; i < btnEmployee.Length; i++)
            {
                if (btnEmployee[i].Equals(sender))
                {
                    intPos = i;
                    break;
                }
            }
            if (intEmployeePage * intEmployeeButtonNum + intPos >= dataEmployeeView.Count)
            {
                return;
            }

            // The row index comes from page × 18 + slot. Setting DialogResult to OK lets the
            // caller of ShowDialog read EmployeeCode.
            EmployeeCode = (String)dataEmployeeView[intEmployeePage * intEmployeeButtonNum + intPos]["社員番号"];
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnGroupPrev_Click(System.Object sender, System.EventArgs e)
        {
            // Prev is enabled only when the page is above 0, so this cannot go below the first
            // page.
            intGroupPage--;
            SetGroupButton();
        }

        private void btnGroupNext_Click(System.Object sender, System.EventArgs e)
        {
            // Next is enabled only when more than one page of rows remains.
            intGroupPage++;
            SetGroupButton();
        }

        private void btnEmployeePrev_Click(System.Object sender, System.EventArgs e)
        {
            // Relies on SetEmployeeButton having disabled Prev on the first page.
            intEmployeePage--;
            SetEmployeeButton();
        }

        private void btnEmployeeNext_Click(System.Object sender, System.EventArgs e)
        {
            // Relies on SetEmployeeButton having disabled Next on the last page.
            intEmployeePage++;
            SetEmployeeButton();
        }

        /// <summary>
        /// Returns the value of the instance field with this exact name, public or not, declared
        /// directly on frm's runtime type; inherited fields are not searched.
        /// </summary>
        public static System.Object FindControlByFieldName(Form frm, System.String name)
        {
            // If not found, return null
            System.Object stControl = null;

            System.Type type = frm.GetType();
            System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
            // A missing field leaves the result null; Load then casts it to Button and attaches a
            // Click handler.
            if (field != null)
            {
                stControl = field.GetValue(frm);
            }
            return stControl;
        }

    }
}
