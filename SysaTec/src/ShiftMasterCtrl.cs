/*
 * A settings panel for up to five work shifts (name, start and end time, a 前日/当日 flag and a
 * day-change time), backed by the shared dataset's Tシフトマスタ and T設定マスタ tables. On load it fills the
 * combo lists, then copies the stored rows into the five parallel rows of controls. Choosing a
 * shift count shows that many rows and hides the rest. The 登録 button validates the visible rows,
 * writes them back into the dataset, passes both tables to DBManager and refreshes the time
 * recorder form. Every edit raises the parent form's ShiftMasterChanged flag, which is cleared
 * after loading and after a completed save.
 */
using System;

using System.ComponentModel;
using System.Data;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using Elrorex.Common.DB;


namespace SysaTec
{
      /// <summary>
      /// One row of controls per shift; row index i holds shift code i+1, so the arrays and the
      /// code range 1..5 must stay in step.
      /// </summary>
      public class ShiftMasterCtrl  : UserControl
      {
      	private System.ComponentModel.IContainer components;

      	// フォームコントロール
      	private System.Windows.Forms.Button btnUpdate;
      	/// <summary>
      	/// Each array groups the numbered designer fields of one column so that loops can address
      	/// row i; all six arrays are filled in the constructor.
      	/// </summary>
      	private System.Windows.Forms.Label[] lblShiftNo = new System.Windows.Forms.Label[5];
      	private System.Windows.Forms.ComboBox cmbBeginDay1;
      	private System.Windows.Forms.Label    label9;
      	private System.Windows.Forms.TextBox  txtShiftName1;
      	private System.Windows.Forms.Label    label6;
      	private System.Windows.Forms.Label    label4;
      	private System.Windows.Forms.Label    lblFrom1;
      	private System.Windows.Forms.ComboBox cmbBeginDay2;
      	private System.Windows.Forms.TextBox  txtShiftName2;
      	private System.Windows.Forms.Label    lblFrom2;
      	private System.Windows.Forms.ComboBox cmbBeginDay3;
      	private System.Windows.Forms.TextBox  txtShiftName3;
      	private System.Windows.Forms.Label    lblFrom3;
      	private System.Windows.Forms.ComboBox cmbBeginDay4;
      	private System.Windows.Forms.TextBox  txtShiftName4;
      	private System.Windows.Forms.Label    lblFrom4;
      	private System.Windows.Forms.ComboBox cmbBeginDay5;
      	private System.Windows.Forms.TextBox  txtShiftName5;
      	private System.Windows.Forms.Label    lblFrom5;
      	private System.Windows.Forms.Label    lblShiftNo1;
      	private System.Windows.Forms.Label    lblShiftNo2;
      	private System.Windows.Forms.Label    lblShiftNo3;
      	private System.Windows.Forms.Label    lblShiftNo4;
      	private System.Windows.Forms.Label    lblShiftNo5;
      	private System.Windows.Forms.DateTimePicker dtpBeginDay1;
      	private System.Windows.Forms.DateTimePicker dtpBeginDay2;
      	private System.Windows.Forms.DateTimePicker dtpBeginDay3;
      	private System.Windows.Forms.DateTimePicker dtpBeginDay4;
      	private System.Windows.Forms.DateTimePicker dtpBeginDay5;
      	private System.Windows.Forms.DateTimePicker dtpEndWork1;
      	private System.Windows.Forms.DateTimePicker dtpEndWork2;
      	private System.Windows.Forms.DateTimePicker dtpEndWork3;
      	private System.Windows.Forms.DateTimePicker dtpEndWork4;
      	private System.Windows.Forms.DateTimePicker dtpEndWork5;
      	private System.Windows.Forms.DateTimePicker dtpBeginWork1;
      	private System.Windows.Forms.DateTimePicker dtpBeginWork2;
      	private System.Windows.Forms.DateTimePicker dtpBeginWork3;
      	private System.Windows.Forms.DateTimePicker dtpBeginWork4;
      	private System.Windows.Forms.DateTimePicker dtpBeginWork5;
      	private System.Windows.Forms.Label[] lblFrom = new System.Windows.Forms.Label[5];
      	private System.Windows.Forms.TextBox[] txtShiftName = new System.Windows.Forms.TextBox[5];
      	private System.Windows.Forms.DateTimePicker[] dtpBeginWork = new System.Windows.Forms.DateTimePicker[5];
      	private System.Windows.Forms.DateTimePicker[] dtpEndWork = new System.Windows.Forms.DateTimePicker[5];
      	private System.Windows.Forms.ComboBox[] cmbBeginDay = new System.Windows.Forms.ComboBox[5];
      	private System.Windows.Forms.DateTimePicker[] dtpBeginDay = new System.Windows.Forms.DateTimePicker[5];
      	
      	private System.Windows.Forms.Label label1;
      	private System.Windows.Forms.ComboBox cmbShiftNum;

      	// 内部データ
      	private SysaTecData dataCommon;
      	/// <summary>
      	/// Only its ShiftMasterChanged flag is used here: it is set on any edit and cleared after
      	/// load or save.
      	/// </summary>
      	private MasterMaintenanceForm    frmParent;
      	
      	public ShiftMasterCtrl(MasterMaintenanceForm parentForm)
      	{
      		InitializeComponent();
      		
      		// The dataset dsTimeRecorder in this shared object is both the display source and the
      		// save target.
      		dataCommon = SysaTecData.GetInstance();
      		frmParent = parentForm;
      		
      		// Must run after InitializeComponent, because the numbered fields are null until then
      		// and every handler below indexes these arrays.
      		lblShiftNo[0] = this.lblShiftNo1;
      		lblShiftNo[1] = this.lblShiftNo2;
      		lblShiftNo[2] = this.lblShiftNo3;
      		lblShiftNo[3] = this.lblShiftNo4;
      		lblShiftNo[4] = this.lblShiftNo5;
      		lblFrom[0] = this.lblFrom1;
      		lblFrom[1] = this.lblFrom2;
      		lblFrom[2] = this.lblFrom3;
      		lblFrom[3] = this.lblFrom4;
      		lblFrom[4] = this.lblFrom5;
      		txtShiftName[0] = this.txtShiftName1;
      		txtShiftName[1] = this.txtShiftName2;
      		txtShiftName[2] = this.txtShiftName3;
      		txtShiftName[3] = this.txtShiftName4;
      		txtShiftName[4] = this.txtShiftName5;
      		dtpBeginWork[0] = this.dtpBeginWork1;
      		dtpBeginWork[1] = this.dtpBeginWork2;
      		dtpBeginWork[2] = this.dtpBeginWork3;
      		dtpBeginWork[3] = this.dtpBeginWork4;
      		dtpBeginWork[4] = this.dtpBeginWork5;
      		dtpEndWork[0] = this.dtpEndWork1;
      		dtpEndWork[1] = this.dtpEndWork2;
      		dtpEndWork[2] = this.dtpEndWork3;
      		dtpEndWork[3] = this.dtpEndWork4;
      		dtpEndWork[4] = this.dtpEndWork5;
      		cmbBeginDay[0] = this.cmbBeginDay1;
      		cmbBeginDay[1] = this.cmbBeginDay2;
      		cmbBeginDay[2] = this.cmbBeginDay3;
      		cmbBeginDay[3] = this.cmbBeginDay4;
      		cmbBeginDay[4] = this.cmbBeginDay5;
      		dtpBeginDay[0] = this.dtpBeginDay1;
      		dtpBeginDay[1] = this.dtpBeginDay2;
      		dtpBeginDay[2] = this.dtpBeginDay3;
      		dtpBeginDay[3] = this.dtpBeginDay4;
      		dtpBeginDay[4] = this.dtpBeginDay5;
      	}

      	/// <summary>
      	/// 使用中のリソースを解放
      	/// </summary>
      	protected override void Dispose( bool disposing )
      	{
      		if( disposing )
      		{
      			if( components != null )
      				components.Dispose();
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
      		this.btnUpdate = new System.Windows.Forms.Button();
      		this.cmbBeginDay1 = new System.Windows.Forms.ComboBox();
      		this.label9 = new System.Windows.Forms.Label();
      		this.txtShiftName1 = new System.Windows.Forms.TextBox();
      		this.label6 = new System.Windows.Forms.Label();
      		this.label4 = new System.Windows.Forms.Label();
      		this.lblFrom1 = new System.Windows.Forms.Label();
      		this.cmbBeginDay2 = new System.Windows.Forms.ComboBox();
      		this.txtShiftName2 = new System.Windows.Forms.TextBox();
      		this.lblFrom2 = new System.Windows.Forms.Label();
      		this.cmbBeginDay3 = new System.Windows.Forms.ComboBox();
      		this.txtShiftName3 = new System.Windows.Forms.TextBox();
      		this.lblFrom3 = new System.Windows.Forms.Label();
      		this.cmbBeginDay4 = new System.Windows.Forms.ComboBox();
      		this.txtShiftName4 = new System.Windows.Forms.TextBox();
      		this.lblFrom4 = new System.Windows.Forms.Label();
      		this.cmbBeginDay5 = new System.Windows.Forms.ComboBox();
      		this.txtShiftName5 = new System.Windows.Forms.TextBox();
      		this.lblFrom5 = new System.Windows.Forms.Label();
      		this.lblShiftNo1 = new System.Windows.Forms.Label();
      		this.lblShiftNo2 = new System.Windows.Forms.Label();
      		this.lblShiftNo3 = new System.Windows.Forms.Label();
      		this.lblShiftNo4 = new System.Windows.Forms.Label();
      		this.lblShiftNo5 = new System.Windows.Forms.Label();
      		this.dtpBeginDay1 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginDay2 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginDay3 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginDay4 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginDay5 = new System.Windows.Forms.DateTimePicker();
      		this.dtpEndWork1 = new System.Windows.Forms.DateTimePicker();
      		this.dtpEndWork2 = new System.Windows.Forms.DateTimePicker();
      		this.dtpEndWork3 = new System.Windows.Forms.DateTimePicker();
      		this.dtpEndWork4 = new System.Windows.Forms.DateTimePicker();
      		this.dtpEndWork5 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginWork1 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginWork2 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginWork3 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginWork4 = new System.Windows.Forms.DateTimePicker();
      		this.dtpBeginWork5 = new System.Windows.Forms.DateTimePicker();
      		this.label1 = new System.Windows.Forms.Label();
      		this.cmbShiftNum = new System.Windows.Forms.ComboBox();
      		this.SuspendLayout();
      		// 
      		// btnUpdate
      		// 
      		this.btnUpdate.Location = new System.Drawing.Point(312, 240);
      		this.btnUpdate.Name = "btnUpdate";
      		this.btnUpdate.Size = new System.Drawing.Size(75, 23);
      		this.btnUpdate.TabIndex = 26;
      		this.btnUpdate.Text = "登録";
      		this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
      		// 
      		// cmbBeginDay1
      		// 
      		this.cmbBeginDay1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      		this.cmbBeginDay1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.cmbBeginDay1.Location = new System.Drawing.Point(260, 67);
      		this.cmbBeginDay1.Name = "cmbBeginDay1";
      		this.cmbBeginDay1.Size = new System.Drawing.Size(64, 21);
      		this.cmbBeginDay1.TabIndex = 4;
      		this.cmbBeginDay1.SelectedIndexChanged += new System.EventHandler(this.cmbBeginDay1_SelectedIndexChanged);
      		// 
      		// label9
      		// 
      		this.label9.BackColor = System.Drawing.Color.Teal;
      		this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.label9.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.label9.ForeColor = System.Drawing.Color.White;
      		this.label9.Location = new System.Drawing.Point(40, 45);
      		this.label9.Name = "label9";
      		this.label9.Size = new System.Drawing.Size(76, 20);
      		this.label9.TabIndex = 24;
      		this.label9.Text = "シフト名";
      		this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// txtShiftName1
      		// 
      		this.txtShiftName1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.txtShiftName1.Location = new System.Drawing.Point(40, 67);
      		this.txtShiftName1.Name = "txtShiftName1";
      		this.txtShiftName1.Size = new System.Drawing.Size(76, 20);
      		this.txtShiftName1.TabIndex = 1;
      		this.txtShiftName1.TextChanged += new System.EventHandler(this.txtShiftName1_TextChanged);
      		// 
      		// label6
      		// 
      		this.label6.BackColor = System.Drawing.Color.Teal;
      		this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.label6.ForeColor = System.Drawing.Color.White;
      		this.label6.Location = new System.Drawing.Point(260, 45);
      		this.label6.Name = "label6";
      		this.label6.Size = new System.Drawing.Size(127, 20);
      		this.label6.TabIndex = 34;
      		this.label6.Text = "日付変更時刻";
      		this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// label4
      		// 
      		this.label4.BackColor = System.Drawing.Color.Teal;
      		this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.label4.ForeColor = System.Drawing.Color.White;
      		this.label4.Location = new System.Drawing.Point(120, 45);
      		this.label4.Name = "label4";
      		this.label4.Size = new System.Drawing.Size(136, 20);
      		this.label4.TabIndex = 26;
      		this.label4.Text = "始業・終業時刻";
      		this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// lblFrom1
      		// 
      		this.lblFrom1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblFrom1.Location = new System.Drawing.Point(177, 67);
      		this.lblFrom1.Name = "lblFrom1";
      		this.lblFrom1.Size = new System.Drawing.Size(24, 20);
      		this.lblFrom1.TabIndex = 30;
      		this.lblFrom1.Text = "～";
      		this.lblFrom1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// cmbBeginDay2
      		// 
      		this.cmbBeginDay2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      		this.cmbBeginDay2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.cmbBeginDay2.Location = new System.Drawing.Point(260, 94);
      		this.cmbBeginDay2.Name = "cmbBeginDay2";
      		this.cmbBeginDay2.Size = new System.Drawing.Size(64, 21);
      		this.cmbBeginDay2.TabIndex = 9;
      		this.cmbBeginDay2.SelectedIndexChanged += new System.EventHandler(this.cmbBeginDay2_SelectedIndexChanged);
      		// 
      		// txtShiftName2
      		// 
      		this.txtShiftName2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.txtShiftName2.Location = new System.Drawing.Point(40, 94);
      		this.txtShiftName2.Name = "txtShiftName2";
      		this.txtShiftName2.Size = new System.Drawing.Size(76, 20);
      		this.txtShiftName2.TabIndex = 6;
      		this.txtShiftName2.TextChanged += new System.EventHandler(this.txtShiftName2_TextChanged);
      		// 
      		// lblFrom2
      		// 
      		this.lblFrom2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblFrom2.Location = new System.Drawing.Point(177, 94);
      		this.lblFrom2.Name = "lblFrom2";
      		this.lblFrom2.Size = new System.Drawing.Size(24, 20);
      		this.lblFrom2.TabIndex = 43;
      		this.lblFrom2.Text = "～";
      		this.lblFrom2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// cmbBeginDay3
      		// 
      		this.cmbBeginDay3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      		this.cmbBeginDay3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.cmbBeginDay3.Location = new System.Drawing.Point(260, 121);
      		this.cmbBeginDay3.Name = "cmbBeginDay3";
      		this.cmbBeginDay3.Size = new System.Drawing.Size(64, 21);
      		this.cmbBeginDay3.TabIndex = 14;
      		this.cmbBeginDay3.SelectedIndexChanged += new System.EventHandler(this.cmbBeginDay3_SelectedIndexChanged);
      		// 
      		// txtShiftName3
      		// 
      		this.txtShiftName3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.txtShiftName3.Location = new System.Drawing.Point(40, 121);
      		this.txtShiftName3.Name = "txtShiftName3";
      		this.txtShiftName3.Size = new System.Drawing.Size(76, 20);
      		this.txtShiftName3.TabIndex = 11;
      		this.txtShiftName3.TextChanged += new System.EventHandler(this.txtShiftName3_TextChanged);
      		// 
      		// lblFrom3
      		// 
      		this.lblFrom3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblFrom3.Location = new System.Drawing.Point(177, 121);
      		this.lblFrom3.Name = "lblFrom3";
      		this.lblFrom3.Size = new System.Drawing.Size(24, 20);
      		this.lblFrom3.TabIndex = 55;
      		this.lblFrom3.Text = "～";
      		this.lblFrom3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// cmbBeginDay4
      		// 
      		this.cmbBeginDay4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      		this.cmbBeginDay4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.cmbBeginDay4.Location = new System.Drawing.Point(260, 148);
      		this.cmbBeginDay4.Name = "cmbBeginDay4";
      		this.cmbBeginDay4.Size = new System.Drawing.Size(64, 21);
      		this.cmbBeginDay4.TabIndex = 19;
      		this.cmbBeginDay4.SelectedIndexChanged += new System.EventHandler(this.cmbBeginDay4_SelectedIndexChanged);
      		// 
      		// txtShiftName4
      		// 
      		this.txtShiftName4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.txtShiftName4.Location = new System.Drawing.Point(40, 148);
      		this.txtShiftName4.Name = "txtShiftName4";
      		this.txtShiftName4.Size = new System.Drawing.Size(76, 20);
      		this.txtShiftName4.TabIndex = 16;
      		this.txtShiftName4.TextChanged += new System.EventHandler(this.txtShiftName4_TextChanged);
      		// 
      		// lblFrom4
      		// 
      		this.lblFrom4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblFrom4.Location = new System.Drawing.Point(177, 148);
      		this.lblFrom4.Name = "lblFrom4";
      		this.lblFrom4.Size = new System.Drawing.Size(24, 20);
      		this.lblFrom4.TabIndex = 67;
      		this.lblFrom4.Text = "～";
      		this.lblFrom4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// cmbBeginDay5
      		// 
      		this.cmbBeginDay5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      		this.cmbBeginDay5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.cmbBeginDay5.Location = new System.Drawing.Point(260, 175);
      		this.cmbBeginDay5.Name = "cmbBeginDay5";
      		this.cmbBeginDay5.Size = new System.Drawing.Size(64, 21);
      		this.cmbBeginDay5.TabIndex = 24;
      		this.cmbBeginDay5.SelectedIndexChanged += new System.EventHandler(this.cmbBeginDay5_SelectedIndexChanged);
      		// 
      		// txtShiftName5
      		// 
      		this.txtShiftName5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.txtShiftName5.Location = new System.Drawing.Point(40, 175);
      		this.txtShiftName5.Name = "txtShiftName5";
      		this.txtShiftName5.Size = new System.Drawing.Size(76, 20);
      		this.txtShiftName5.TabIndex = 21;
      		this.txtShiftName5.TextChanged += new System.EventHandler(this.txtShiftName5_TextChanged);
      		// 
      		// lblFrom5
      		// 
      		this.lblFrom5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblFrom5.Location = new System.Drawing.Point(177, 175);
      		this.lblFrom5.Name = "lblFrom5";
      		this.lblFrom5.Size = new System.Drawing.Size(24, 20);
      		this.lblFrom5.TabIndex = 79;
      		this.lblFrom5.Text = "～";
      		this.lblFrom5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// lblShiftNo1
      		// 
      		this.lblShiftNo1.BackColor = System.Drawing.Color.Teal;
      		this.lblShiftNo1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.lblShiftNo1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblShiftNo1.ForeColor = System.Drawing.Color.White;
      		this.lblShiftNo1.Location = new System.Drawing.Point(13, 67);
      		this.lblShiftNo1.Name = "lblShiftNo1";
      		this.lblShiftNo1.Size = new System.Drawing.Size(25, 20);
      		this.lblShiftNo1.TabIndex = 87;
      		this.lblShiftNo1.Text = "(1)";
      		this.lblShiftNo1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// lblShiftNo2
      		// 
      		this.lblShiftNo2.BackColor = System.Drawing.Color.Teal;
      		this.lblShiftNo2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.lblShiftNo2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblShiftNo2.ForeColor = System.Drawing.Color.White;
      		this.lblShiftNo2.Location = new System.Drawing.Point(13, 94);
      		this.lblShiftNo2.Name = "lblShiftNo2";
      		this.lblShiftNo2.Size = new System.Drawing.Size(25, 20);
      		this.lblShiftNo2.TabIndex = 88;
      		this.lblShiftNo2.Text = "(2)";
      		this.lblShiftNo2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// lblShiftNo3
      		// 
      		this.lblShiftNo3.BackColor = System.Drawing.Color.Teal;
      		this.lblShiftNo3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.lblShiftNo3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblShiftNo3.ForeColor = System.Drawing.Color.White;
      		this.lblShiftNo3.Location = new System.Drawing.Point(13, 121);
      		this.lblShiftNo3.Name = "lblShiftNo3";
      		this.lblShiftNo3.Size = new System.Drawing.Size(25, 20);
      		this.lblShiftNo3.TabIndex = 89;
      		this.lblShiftNo3.Text = "(3)";
      		this.lblShiftNo3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// lblShiftNo4
      		// 
      		this.lblShiftNo4.BackColor = System.Drawing.Color.Teal;
      		this.lblShiftNo4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.lblShiftNo4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblShiftNo4.ForeColor = System.Drawing.Color.White;
      		this.lblShiftNo4.Location = new System.Drawing.Point(13, 148);
      		this.lblShiftNo4.Name = "lblShiftNo4";
      		this.lblShiftNo4.Size = new System.Drawing.Size(25, 20);
      		this.lblShiftNo4.TabIndex = 90;
      		this.lblShiftNo4.Text = "(4)";
      		this.lblShiftNo4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// lblShiftNo5
      		// 
      		this.lblShiftNo5.BackColor = System.Drawing.Color.Teal;
      		this.lblShiftNo5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.lblShiftNo5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.lblShiftNo5.ForeColor = System.Drawing.Color.White;
      		this.lblShiftNo5.Location = new System.Drawing.Point(13, 175);
      		this.lblShiftNo5.Name = "lblShiftNo5";
      		this.lblShiftNo5.Size = new System.Drawing.Size(25, 20);
      		this.lblShiftNo5.TabIndex = 91;
      		this.lblShiftNo5.Text = "(5)";
      		this.lblShiftNo5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// dtpBeginDay1
      		// 
      		this.dtpBeginDay1.CustomFormat = "HH：mm";
      		this.dtpBeginDay1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginDay1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginDay1.Location = new System.Drawing.Point(328, 67);
      		this.dtpBeginDay1.Name = "dtpBeginDay1";
      		this.dtpBeginDay1.ShowUpDown = true;
      		this.dtpBeginDay1.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginDay1.TabIndex = 5;
      		this.dtpBeginDay1.ValueChanged += new System.EventHandler(this.dtpBeginDay1_ValueChanged);
      		// 
      		// dtpBeginDay2
      		// 
      		this.dtpBeginDay2.CustomFormat = "HH：mm";
      		this.dtpBeginDay2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginDay2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginDay2.Location = new System.Drawing.Point(328, 94);
      		this.dtpBeginDay2.Name = "dtpBeginDay2";
      		this.dtpBeginDay2.ShowUpDown = true;
      		this.dtpBeginDay2.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginDay2.TabIndex = 10;
      		this.dtpBeginDay2.ValueChanged += new System.EventHandler(this.dtpBeginDay2_ValueChanged);
      		// 
      		// dtpBeginDay3
      		// 
      		this.dtpBeginDay3.CustomFormat = "HH：mm";
      		this.dtpBeginDay3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginDay3.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginDay3.Location = new System.Drawing.Point(328, 121);
      		this.dtpBeginDay3.Name = "dtpBeginDay3";
      		this.dtpBeginDay3.ShowUpDown = true;
      		this.dtpBeginDay3.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginDay3.TabIndex = 15;
      		this.dtpBeginDay3.ValueChanged += new System.EventHandler(this.dtpBeginDay3_ValueChanged);
      		// 
      		// dtpBeginDay4
      		// 
      		this.dtpBeginDay4.CustomFormat = "HH：mm";
      		this.dtpBeginDay4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginDay4.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginDay4.Location = new System.Drawing.Point(328, 148);
      		this.dtpBeginDay4.Name = "dtpBeginDay4";
      		this.dtpBeginDay4.ShowUpDown = true;
      		this.dtpBeginDay4.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginDay4.TabIndex = 20;
      		this.dtpBeginDay4.ValueChanged += new System.EventHandler(this.dtpBeginDay4_ValueChanged);
      		// 
      		// dtpBeginDay5
      		// 
      		this.dtpBeginDay5.CustomFormat = "HH：mm";
      		this.dtpBeginDay5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginDay5.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginDay5.Location = new System.Drawing.Point(328, 175);
      		this.dtpBeginDay5.Name = "dtpBeginDay5";
      		this.dtpBeginDay5.ShowUpDown = true;
      		this.dtpBeginDay5.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginDay5.TabIndex = 25;
      		this.dtpBeginDay5.ValueChanged += new System.EventHandler(this.dtpBeginDay5_ValueChanged);
      		// 
      		// dtpEndWork1
      		// 
      		this.dtpEndWork1.CustomFormat = "HH：mm";
      		this.dtpEndWork1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpEndWork1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpEndWork1.Location = new System.Drawing.Point(197, 67);
      		this.dtpEndWork1.Name = "dtpEndWork1";
      		this.dtpEndWork1.ShowUpDown = true;
      		this.dtpEndWork1.Size = new System.Drawing.Size(59, 20);
      		this.dtpEndWork1.TabIndex = 3;
      		this.dtpEndWork1.ValueChanged += new System.EventHandler(this.dtpEndWork1_ValueChanged);
      		// 
      		// dtpEndWork2
      		// 
      		this.dtpEndWork2.CustomFormat = "HH：mm";
      		this.dtpEndWork2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpEndWork2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpEndWork2.Location = new System.Drawing.Point(197, 94);
      		this.dtpEndWork2.Name = "dtpEndWork2";
      		this.dtpEndWork2.ShowUpDown = true;
      		this.dtpEndWork2.Size = new System.Drawing.Size(59, 20);
      		this.dtpEndWork2.TabIndex = 8;
      		this.dtpEndWork2.ValueChanged += new System.EventHandler(this.dtpEndWork2_ValueChanged);
      		// 
      		// dtpEndWork3
      		// 
      		this.dtpEndWork3.CustomFormat = "HH：mm";
      		this.dtpEndWork3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpEndWork3.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpEndWork3.Location = new System.Drawing.Point(197, 121);
      		this.dtpEndWork3.Name = "dtpEndWork3";
      		this.dtpEndWork3.ShowUpDown = true;
      		this.dtpEndWork3.Size = new System.Drawing.Size(59, 20);
      		this.dtpEndWork3.TabIndex = 13;
      		this.dtpEndWork3.ValueChanged += new System.EventHandler(this.dtpEndWork3_ValueChanged);
      		// 
      		// dtpEndWork4
      		// 
      		this.dtpEndWork4.CustomFormat = "HH：mm";
      		this.dtpEndWork4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpEndWork4.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpEndWork4.Location = new System.Drawing.Point(197, 148);
      		this.dtpEndWork4.Name = "dtpEndWork4";
      		this.dtpEndWork4.ShowUpDown = true;
      		this.dtpEndWork4.Size = new System.Drawing.Size(59, 20);
      		this.dtpEndWork4.TabIndex = 18;
      		this.dtpEndWork4.ValueChanged += new System.EventHandler(this.dtpEndWork4_ValueChanged);
      		// 
      		// dtpEndWork5
      		// 
      		this.dtpEndWork5.CustomFormat = "HH：mm";
      		this.dtpEndWork5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpEndWork5.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpEndWork5.Location = new System.Drawing.Point(197, 175);
      		this.dtpEndWork5.Name = "dtpEndWork5";
      		this.dtpEndWork5.ShowUpDown = true;
      		this.dtpEndWork5.Size = new System.Drawing.Size(59, 20);
      		this.dtpEndWork5.TabIndex = 23;
      		this.dtpEndWork5.ValueChanged += new System.EventHandler(this.dtpEndWork5_ValueChanged);
      		// 
      		// dtpBeginWork1
      		// 
      		this.dtpBeginWork1.CustomFormat = "HH：mm";
      		this.dtpBeginWork1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginWork1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginWork1.Location = new System.Drawing.Point(120, 67);
      		this.dtpBeginWork1.Name = "dtpBeginWork1";
      		this.dtpBeginWork1.ShowUpDown = true;
      		this.dtpBeginWork1.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginWork1.TabIndex = 2;
      		this.dtpBeginWork1.ValueChanged += new System.EventHandler(this.dtpBeginWork1_ValueChanged);
      		// 
      		// dtpBeginWork2
      		// 
      		this.dtpBeginWork2.CustomFormat = "HH：mm";
      		this.dtpBeginWork2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginWork2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginWork2.Location = new System.Drawing.Point(120, 94);
      		this.dtpBeginWork2.Name = "dtpBeginWork2";
      		this.dtpBeginWork2.ShowUpDown = true;
      		this.dtpBeginWork2.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginWork2.TabIndex = 7;
      		this.dtpBeginWork2.ValueChanged += new System.EventHandler(this.dtpBeginWork2_ValueChanged);
      		// 
      		// dtpBeginWork3
      		// 
      		this.dtpBeginWork3.CustomFormat = "HH：mm";
      		this.dtpBeginWork3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginWork3.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginWork3.Location = new System.Drawing.Point(120, 121);
      		this.dtpBeginWork3.Name = "dtpBeginWork3";
      		this.dtpBeginWork3.ShowUpDown = true;
      		this.dtpBeginWork3.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginWork3.TabIndex = 12;
      		this.dtpBeginWork3.ValueChanged += new System.EventHandler(this.dtpBeginWork3_ValueChanged);
      		// 
      		// dtpBeginWork4
      		// 
      		this.dtpBeginWork4.CustomFormat = "HH：mm";
      		this.dtpBeginWork4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginWork4.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginWork4.Location = new System.Drawing.Point(120, 148);
      		this.dtpBeginWork4.Name = "dtpBeginWork4";
      		this.dtpBeginWork4.ShowUpDown = true;
      		this.dtpBeginWork4.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginWork4.TabIndex = 17;
      		this.dtpBeginWork4.ValueChanged += new System.EventHandler(this.dtpBeginWork4_ValueChanged);
      		// 
      		// dtpBeginWork5
      		// 
      		this.dtpBeginWork5.CustomFormat = "HH：mm";
      		this.dtpBeginWork5.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.dtpBeginWork5.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      		this.dtpBeginWork5.Location = new System.Drawing.Point(120, 175);
      		this.dtpBeginWork5.Name = "dtpBeginWork5";
      		this.dtpBeginWork5.ShowUpDown = true;
      		this.dtpBeginWork5.Size = new System.Drawing.Size(59, 20);
      		this.dtpBeginWork5.TabIndex = 22;
      		this.dtpBeginWork5.ValueChanged += new System.EventHandler(this.dtpBeginWork5_ValueChanged);
      		// 
      		// label1
      		// 
      		this.label1.BackColor = System.Drawing.Color.Teal;
      		this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      		this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.label1.ForeColor = System.Drawing.Color.White;
      		this.label1.Location = new System.Drawing.Point(40, 16);
      		this.label1.Name = "label1";
      		this.label1.Size = new System.Drawing.Size(76, 20);
      		this.label1.TabIndex = 92;
      		this.label1.Text = "シフト数";
      		this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      		// 
      		// cmbShiftNum
      		// 
      		this.cmbShiftNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      		this.cmbShiftNum.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      		this.cmbShiftNum.Location = new System.Drawing.Point(120, 16);
      		this.cmbShiftNum.Name = "cmbShiftNum";
      		this.cmbShiftNum.Size = new System.Drawing.Size(59, 21);
      		this.cmbShiftNum.TabIndex = 0;
      		this.cmbShiftNum.SelectedIndexChanged += new System.EventHandler(this.cmbShiftNum_SelectedIndexChanged);
      		// 
      		// ShiftMasterCtrl
      		// 
      		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      		this.Controls.Add(this.cmbShiftNum);
      		this.Controls.Add(this.label1);
      		this.Controls.Add(this.dtpBeginWork5);
      		this.Controls.Add(this.dtpBeginWork4);
      		this.Controls.Add(this.dtpBeginWork3);
      		this.Controls.Add(this.dtpBeginWork2);
      		this.Controls.Add(this.dtpBeginWork1);
      		this.Controls.Add(this.dtpEndWork5);
      		this.Controls.Add(this.dtpEndWork4);
      		this.Controls.Add(this.dtpEndWork3);
      		this.Controls.Add(this.dtpEndWork2);
      		this.Controls.Add(this.dtpEndWork1);
      		this.Controls.Add(this.dtpBeginDay5);
      		this.Controls.Add(this.dtpBeginDay4);
      		this.Controls.Add(this.dtpBeginDay3);
      		this.Controls.Add(this.dtpBeginDay2);
      		this.Controls.Add(this.dtpBeginDay1);
      		this.Controls.Add(this.lblShiftNo5);
      		this.Controls.Add(this.lblShiftNo4);
      		this.Controls.Add(this.lblShiftNo3);
      		this.Controls.Add(this.lblShiftNo2);
      		this.Controls.Add(this.lblShiftNo1);
      		this.Controls.Add(this.cmbBeginDay5);
      		this.Controls.Add(this.txtShiftName5);
      		this.Controls.Add(this.lblFrom5);
      		this.Controls.Add(this.cmbBeginDay4);
      		this.Controls.Add(this.txtShiftName4);
      		this.Controls.Add(this.lblFrom4);
      		this.Controls.Add(this.cmbBeginDay3);
      		this.Controls.Add(this.txtShiftName3);
      		this.Controls.Add(this.lblFrom3);
      		this.Controls.Add(this.cmbBeginDay2);
      		this.Controls.Add(this.txtShiftName2);
      		this.Controls.Add(this.lblFrom2);
      		this.Controls.Add(this.cmbBeginDay1);
      		this.Controls.Add(this.label9);
      		this.Controls.Add(this.txtShiftName1);
      		this.Controls.Add(this.label6);
      		this.Controls.Add(this.label4);
      		this.Controls.Add(this.lblFrom1);
      		this.Controls.Add(this.btnUpdate);
      		this.Name = "ShiftMasterCtrl";
      		this.Size = new System.Drawing.Size(400, 271);
      		this.Load += new System.EventHandler(this.ShiftMasterCtrl_Load);
      		this.ResumeLayout(false);
      		this.PerformLayout();

		}
      	#endregion

      	/// <summary>
      	/// ロード時処理
      	/// </summary>
      	private void ShiftMasterCtrl_Load(object sender, EventArgs e)
      	{
      		// SetCombo must come first: DisplayData selects combo entries by setting Text, which
      		// on a DropDownList only works when a matching item already exists.
      		SetCombo();
      		DisplayData();
      		
      		// Setting Text and Value in DisplayData fires the change handlers, which raise the
      		// flag, so it is cleared here after the data is shown.
      		frmParent.ShiftMasterChanged = false;
      	}
      	
      	/// <summary>
      	/// シフト数変更時処理
      	/// </summary>
      	private void cmbShiftNum_SelectedIndexChanged(object sender, EventArgs e)
      	{
      		// The items are "1".."5", so num is between 1 and 5. For example, num=3 shows rows 0–2
      		// and hides rows 3–4.
      		int  num = int.Parse(cmbShiftNum.Text);
      	
      		for ( int i=0; i<num; i++ )
      		{
      			lblShiftNo[i].Visible = true;
      			lblFrom[i].Visible = true;
      			txtShiftName[i].Visible = true;
      			dtpBeginWork[i].Visible = true;
      			dtpEndWork[i].Visible = true;
      			cmbBeginDay[i].Visible = true;
      			dtpBeginDay[i].Visible = true;
      		}
      		
      		for ( int i=num; i<5; i++ )
      		{
      			lblShiftNo[i].Visible = false;
      			lblFrom[i].Visible = false;
      			txtShiftName[i].Visible = false;
      			dtpBeginWork[i].Visible = false;
      			dtpEndWork[i].Visible = false;
      			cmbBeginDay[i].Visible = false;
      			dtpBeginDay[i].Visible = false;
      		}
      		// A changed count counts as an edit even when no field in a row has changed.
      		frmParent.ShiftMasterChanged = true;
      	}
      	
      	/// <summary>
      	/// 登録ボタンクリック時処理
      	/// </summary>
      	private void btnUpdate_Click(object sender, EventArgs e)
      	{
      		// 確認メッセージ
      		if ( MessageBox.Show(this, "登録しますか？", "確認", 
      			MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes )
      		{
	      		// 入力チェック
	      		if (!UpdateCheck())
	      		{
	      			// Returning before SetData leaves the dataset untouched when validation fails.
	      			return;
	      		}
	      		// データのセット
	      		SetData();
	      		
	      		// DB登録
	        	DBManager dbm = new DBManager(dataCommon.ConnectionString);
	        	
	        	// --- Tシフトマスタ更新 ---
	        	DBUpdateQuery uq = new DBUpdateQuery("Tシフトマスタ");
				// The query lists the Tシフトマスタ columns that SetData fills, and uses シフトコード as the
				// key in AddWhere.
				uq.AddParam("シフトコード");
				uq.AddParam("シフト名称");
				uq.AddParam("始業時刻");
				uq.AddParam("終業時刻");
				uq.AddParam("当日開始日");
				uq.AddParam("当日開始時刻");
				uq.AddFrom("Tシフトマスタ");
				uq.AddWhere("シフトコード");
				
				// The same shared dataset goes to both updates, so SetData must already have
				// written its rows into it.
				dbm.UpdateDataSet(dataCommon.dsTimeRecorder, uq);
				
	        	// --- T設定マスタ更新 ---
	        	uq = new DBUpdateQuery("T設定マスタ");
				uq.AddParam("シフト数");
				uq.AddFrom("T設定マスタ");
				// T設定マスタ is keyed by 区分 here; only シフト数 is listed as a column.
				uq.AddWhere("区分");
				
				dbm.UpdateDataSet(dataCommon.dsTimeRecorder, uq);
				
				// ---------------
				// TimeRecorder側のボタン表示状態を更新
				dataCommon.SetShiftButtonProperties();
				
				// SetShiftButtonProperties runs first so that the time recorder form reads the
				// updated shift settings when it rebuilds its buttons.
				dataCommon.TimeRecorderForm.SetShiftButtons();
				dataCommon.TimeRecorderForm.SetButtons();
				
				cmbShiftNum.Focus();
				// The flag is cleared only on this path; answering No to the prompt, or failing
				// validation, leaves it set.
				frmParent.ShiftMasterChanged = false;
      		}
      	}

		/// <summary>
      	/// 共通CDコンボボックスセット
      	/// </summary>
      	private void SetCombo()
      	{
		   	// シフト数コンボボックスセット
      		cmbShiftNum.Items.Clear();
			// UpdateCheck, SetData and the count handler parse this text with int.Parse, so each
			// item must stay a plain digit.
			cmbShiftNum.Items.Add("1");
			cmbShiftNum.Items.Add("2");
			cmbShiftNum.Items.Add("3");
			cmbShiftNum.Items.Add("4");
			cmbShiftNum.Items.Add("5");
		
			// 日付変更コンボボックスセット
      		for ( int i=0; i<5; i++ )
      		{
      			cmbBeginDay[i].Items.Clear();
				// Only these two strings are mapped to 当日開始日 values (-1 and 0) in DisplayData and
				// SetData.
				cmbBeginDay[i].Items.Add("前日");
				cmbBeginDay[i].Items.Add("当日");
      		}
      	}
      	
      	/// <summary>
      	/// 表示データセット
      	/// </summary>
      	private void DisplayData()
      	{
      		// シフト数表示
      		DBData dbData = new DBData(dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0]);
      		// Reads the first row of T設定マスタ, so that table needs at least one row; SetData writes
      		// back to the same row.
      		int    shiftNum = dbData.GetInteger("シフト数");
      		// Selecting the count here fires cmbShiftNum_SelectedIndexChanged, which sets which
      		// rows are visible.
      		cmbShiftNum.Text = shiftNum.ToString();
      		
      		// シフト名、始業時刻、終業時刻、日付変更時刻表示
      		foreach ( DataRow dr in dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows )
      		{
      			dbData = new DBData(dr);
      			
      			// Shift code "1" maps to row 0. A code outside "1".."5" throws here, and a code
      			// that is not a number throws in int.Parse.
      			int idx = int.Parse(dbData.GetString("シフトコード")) - 1;
      			
      			txtShiftName[idx].Text = dbData.GetString("シフト名称");
      			dtpBeginWork[idx].Value = dbData.GetDateTime("始業時刻");
      			dtpEndWork[idx].Value = dbData.GetDateTime("終業時刻");
      			// Any value other than -1 or 0 leaves the combo as it was.
      			switch ( dbData.GetInteger("当日開始日") )
      			{
      				case -1:
      					cmbBeginDay[idx].Text = "前日";
      					break;
      				case 0:
      					cmbBeginDay[idx].Text = "当日";
      					break;
      			}
      			dtpBeginDay[idx].Value = dbData.GetDateTime("当日開始時刻");
      		}
      		
      		// シフト数以上のシフト情報クリア
      		for ( int i=shiftNum; i<5; i++ )
      		{
      			txtShiftName[i].Text = "";
      			// Rows beyond the count get blank text and midnight on a fixed date, so hidden
      			// rows hold defined values if the count is raised later.
      			dtpBeginWork[i].Value = new DateTime(2000, 12, 31, 0, 0, 0);
      			dtpEndWork[i].Value = new DateTime(2000, 12, 31, 0, 0, 0);
      			cmbBeginDay[i].Text = "";
      			dtpBeginDay[i].Value = new DateTime(2000, 12, 31, 0, 0, 0);
      		}
      	}
      	/// <summary>
      	/// 登録チェック
      	/// </summary>
      	/// <returns>チェック結果</returns>
      	private bool UpdateCheck()
      	{
      		// Only the visible rows, 0 to shiftNum-1, are checked. The first failure shows a
      		// message, moves focus to the bad field and stops the check.
      		int   shiftNum = int.Parse(cmbShiftNum.Text);
      		StringBuilder buf;
      		
      		for ( int i = 0; i < shiftNum; i++ )
      		{
      			// シフト名未入力チェック
      			if ( txtShiftName[i].Text.Trim().Equals("") )
      			{
      				buf = new StringBuilder();
      				buf.Append("シフト名(");
      				buf.Append((i+1).ToString());
      				buf.Append(")を入力して下さい。");
      				MessageBox.Show(this, buf.ToString(), "エラー", 
      				                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
      				txtShiftName[i].Focus();
      				return false;
      			}
      			
      			// シフト名長さチェック
      			if ( txtShiftName[i].Text.Length > 3 )
      			{
      				buf = new StringBuilder();
      				buf.Append("シフト名(");
      				buf.Append((i+1).ToString());
      				buf.Append(")は3文字以内で入力して下さい。");
      				MessageBox.Show(this, buf.ToString(), "エラー", 
      				                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
      				txtShiftName[i].Focus();
      				return false;
      			}
      			
      			// 日付変更時間必須入力チェック
      			if ( cmbBeginDay[i].Text.Equals("") )
      			{
      				buf = new StringBuilder();
      				buf.Append("日付変更時刻(");
      				buf.Append((i+1).ToString());
      				buf.Append(")を入力して下さい。");
      				MessageBox.Show(this, buf.ToString(), "エラー", 
      				                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
      				cmbBeginDay[i].Focus();
      				return false;
      			}
      			// 始業終業チェック
      			buf = new StringBuilder();
      			buf.Append("終業時刻(");
  				buf.Append((i+1).ToString());
  				buf.Append(")は始業時刻(");
  				buf.Append((i+1).ToString());
  				buf.Append(")よりも後の時刻でなくてはなりません。");
  				// With day-change B, start S and end E: if S is at or after B and E is at or after
  				// B, then E must be later than S. If E is before B, the shift is taken to run past
  				// the next day change, and no further check is made. Example: B=05:00, S=22:00,
  				// E=04:00 passes; E=06:00 fails. The comparisons use full DateTime values, so they
  				// assume the three pickers in a row share one date part.
  				if ( dtpBeginDay[i].Value.CompareTo(dtpBeginWork[i].Value) <= 0 ) // 前日
  				{
  					if ( dtpBeginDay[i].Value.CompareTo(dtpEndWork[i].Value) <= 0 ) // 始業終業が翌日
  					{
  						if ( dtpEndWork[i].Value.CompareTo(dtpBeginWork[i].Value) <= 0 ) // 終業が始業と同じか前
  						{
  							MessageBox.Show(this, buf.ToString(), "エラー",
  							                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
  							dtpEndWork[i].Focus();
  							return false;
  						}
  					}
  				}
  				else // dtpBeginDay[i].Value は 当日
  				{
  					// S is before B here, so the rule is S < E < B. Example: B=05:00, S=03:00,
  					// E=04:00 passes; E=06:00 or E=02:00 fails.
  					if ( dtpBeginDay[i].Value.CompareTo(dtpEndWork[i].Value) <= 0 || // 終業が日付変更時刻以降
  					     dtpEndWork[i].Value.CompareTo(dtpBeginWork[i].Value) <= 0 ) // 終業が始業と同じか前
  					{
  							MessageBox.Show(this, buf.ToString(), "エラー",
  							                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
  							dtpEndWork[i].Focus();
  							return false;
  					}
  				}
      		}
      		return true;
      	}
      	
      	/// <summary>
      	/// 登録データセット
      	/// </summary>
      	private void SetData()
      	{
      		// Rows 0 to shiftNum-1 are written as codes 1..shiftNum; any existing row with a
      		// higher code is deleted afterwards.
      		int    shiftNum = int.Parse(cmbShiftNum.Text);
			DataRow dr=null;
      		DBData dbData=null;
      		
      		for ( int i=0; i<shiftNum; i++ )
      		{
	      		// Reset for each shift, because dr still holds the previous iteration's row.
	      		bool fFound = false;
	      		
      			// 更新対象レコード検索
      			foreach ( DataRow tmpDr in dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows )
      			{
      				dbData = new DBData(tmpDr);
      				
      				if ( dbData.GetString("シフトコード").Equals((i+1).ToString()))
      				{
      					dr = tmpDr;
      					fFound = true;
      					break;
      				}
      			}
      			
      			// 登録対象レコードがない場合は、作成
      			if ( !fFound )
      			{
      				// A missing code gets a new row that is added to the table at once; its fields
      				// are then filled like those of a found row.
      				dr = dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].NewRow();
      				dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows.Add(dr);
      			}
      			
      			// データセット
      			dbData = new DBData(dr);
				dbData.SetString("シフトコード", (i+1).ToString());
				dbData.SetString("シフト名称", txtShiftName[i].Text.Trim());
				dbData.SetDateTime("始業時刻", dtpBeginWork[i].Value);
				dbData.SetDateTime("終業時刻", dtpEndWork[i].Value);
				// UpdateCheck has already rejected an empty selection, so one of these two cases
				// always applies.
				switch(cmbBeginDay[i].Text)
				{
					case "前日":
						dbData.SetInteger("当日開始日", -1);
						break;
					case "当日":
						dbData.SetInteger("当日開始日", 0);
						break;
				}
				dbData.SetDateTime("当日開始時刻", dtpBeginDay[i].Value);
      		}
      		
      		// シフト数以上のシフト情報削除
      		for ( int i=dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows.Count - 1; i>=0; i-- )
      		{
      			dr = dataCommon.dsTimeRecorder.Tables["Tシフトマスタ"].Rows[i];
      			dbData = new DBData(dr);
      			
      			// Example: with shiftNum=2, the rows with codes 3, 4 and 5 are marked for
      			// deletion.
      			if ( int.Parse(dbData.GetString("シフトコード")) > shiftNum )
      			{
      				dr.Delete();
      			}
      		}
      		
      		// シフト数セット
      		dr = dataCommon.dsTimeRecorder.Tables["T設定マスタ"].Rows[0];
      		dbData = new DBData(dr);
      		
      		dbData.SetInteger("シフト数", shiftNum);
      	}

		#region 編集有無確認用
		/// <summary>
		/// Each handler in this region only raises the flag. They are wired in InitializeComponent,
		/// one handler per control.
		/// </summary>
		private void txtShiftName1_TextChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void txtShiftName2_TextChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void txtShiftName3_TextChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void txtShiftName4_TextChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void txtShiftName5_TextChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginWork1_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginWork2_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginWork3_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginWork4_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginWork5_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpEndWork1_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpEndWork2_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpEndWork3_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpEndWork4_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpEndWork5_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		/// <summary>
		/// This handler also fires when DisplayData sets Text, which is why the load handler clears
		/// the flag afterwards.
		/// </summary>
		private void cmbBeginDay1_SelectedIndexChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void cmbBeginDay2_SelectedIndexChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void cmbBeginDay3_SelectedIndexChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void cmbBeginDay4_SelectedIndexChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void cmbBeginDay5_SelectedIndexChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginDay1_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginDay2_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginDay3_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginDay4_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}

		private void dtpBeginDay5_ValueChanged(object sender, EventArgs e)
		{
			frmParent.ShiftMasterChanged = true;
		}
		#endregion		
      }
}
