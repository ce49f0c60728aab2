/*
 * Keeps a list of saved network settings and writes a chosen one to a chosen network adapter. At
 * load, IPConfigs supplies the stored entries and WMIHandler the adapter names. The list box is
 * the working copy: selecting an entry fills the edit fields, and every add, edit or delete
 * rewrites the whole list through IPConfigs.SaveConfig. Applying copies the fields and the adapter
 * name into fields before a BackgroundWorker calls WMIHandler.ApplyConfig. A second worker asks a
 * web service for a newer build and passes its text back through a string field.
 */
using System;
using System.Web.Services;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;

namespace IPHelper
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbConfigList;
		private System.Windows.Forms.GroupBox gupConfigDetail;
		private System.Windows.Forms.Label lblIPAddress;
		private System.Windows.Forms.TextBox txtIPAddress1;
		private System.Windows.Forms.Label lblSubnet;
		private System.Windows.Forms.Label lblDNS;
		private System.Windows.Forms.TextBox txtSubnet1;
		private System.Windows.Forms.TextBox txtDNS1;
		private System.Windows.Forms.Label lblGateway;
		private System.Windows.Forms.TextBox txtGateway1;
		private System.Windows.Forms.CheckBox chkAutoIP;
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Sent with BuildNo to the version service, which decides from them whether a newer build
		/// exists.
		/// </summary>
		private const string PID="YOUR_PRODUCT_ID";
		private const int BuildNo=90110;

		/// <summary>
		/// Filled once at load and read only by ShowDetail; later edits live in the list box items,
		/// not here.
		/// </summary>
		private IPConfigInfo[] _ipinfo;
		private System.Windows.Forms.ComboBox cbNetworkCard;
		private MyButton btnConfigManage;
		private MyButton btnDel;
		private MyButton btnAdd;
		private MyButton btnApply;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.BackgroundWorker bwCheckVersion;
		private System.ComponentModel.IContainer components;
		private System.ComponentModel.BackgroundWorker bwApply;
		private System.Windows.Forms.ToolStripStatusLabel lblState;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel tstState;
		private System.Windows.Forms.ToolStripStatusLabel tstNewVersionCheck;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtName;
		/// <summary>
		/// Snapshot built on the UI thread so the apply worker never reads controls; the
		/// edit-config path also overwrites it when adding an entry.
		/// </summary>
		private IPConfigInfo setIPInfo;
		/// <summary>
		/// Carries the version-check outcome from the worker thread to its completion handler,
		/// which tells the cases apart by comparing this text.
		/// </summary>
		private string checkMsg=string.Empty;
		/// <summary>
		/// Set false by the apply worker on any exception; btnApply_Click resets it to true before
		/// each run.
		/// </summary>
		private bool applyResult=true;
		private System.Windows.Forms.TextBox txtGateway2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtSubnet2;
		private System.Windows.Forms.TextBox txtIPAddress2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtDNS2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox chkAutoDNS;
		private System.Windows.Forms.ToolStripMenuItem 系统ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuAbout;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuExit;
		private System.Windows.Forms.ToolStripMenuItem menuShort;
		/// <summary>
		/// Adapter name copied from the combo box so the apply worker gets it without touching the
		/// control.
		/// </summary>
		private string strNetworkCard=string.Empty;
	
		public MainForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the tooltip, so disposing it here releases that too.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.lbConfigList = new System.Windows.Forms.ListBox();
            this.gupConfigDetail = new System.Windows.Forms.GroupBox();
            this.chkAutoDNS = new System.Windows.Forms.CheckBox();
            this.txtDNS2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtGateway2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSubnet2 = new System.Windows.Forms.TextBox();
            this.txtIPAddress2 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtGateway1 = new System.Windows.Forms.TextBox();
            this.lblGateway = new System.Windows.Forms.Label();
            this.txtDNS1 = new System.Windows.Forms.TextBox();
            this.txtSubnet1 = new System.Windows.Forms.TextBox();
            this.txtIPAddress1 = new System.Windows.Forms.TextBox();
            this.lblSubnet = new System.Windows.Forms.Label();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.lblDNS = new System.Windows.Forms.Label();
            this.chkAutoIP = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.cbNetworkCard = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblState = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tstState = new System.Windows.Forms.ToolStripStatusLabel();
            this.tstNewVersionCheck = new System.Windows.Forms.ToolStripStatusLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.bwCheckVersion = new System.ComponentModel.BackgroundWorker();
            this.bwApply = new System.ComponentModel.BackgroundWorker();
            this.系统ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuShort = new System.Windows.Forms.ToolStripMenuItem();
            this.btnApply = new IPHelper.MyButton();
            this.btnAdd = new IPHelper.MyButton();
            this.btnDel = new IPHelper.MyButton();
            this.btnConfigManage = new IPHelper.MyButton();
            this.gupConfigDetail.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbConfigList
            // 
            this.lbConfigList.ItemHeight = 12;
            this.lbConfigList.Location = new System.Drawing.Point(12, 53);
            this.lbConfigList.Name = "lbConfigList";
            this.lbConfigList.Size = new System.Drawing.Size(144, 256);
            this.lbConfigList.TabIndex = 1;
            this.lbConfigList.SelectedIndexChanged += new System.EventHandler(this.lbConfigList_SelectedIndexChanged);
            // 
            // gupConfigDetail
            // 
            this.gupConfigDetail.Controls.Add(this.chkAutoDNS);
            this.gupConfigDetail.Controls.Add(this.txtDNS2);
            this.gupConfigDetail.Controls.Add(this.label7);
            this.gupConfigDetail.Controls.Add(this.txtGateway2);
            this.gupConfigDetail.Controls.Add(this.label4);
            this.gupConfigDetail.Controls.Add(this.txtSubnet2);
            this.gupConfigDetail.Controls.Add(this.txtIPAddress2);
            this.gupConfigDetail.Controls.Add(this.label5);
            this.gupConfigDetail.Controls.Add(this.label6);
            this.gupConfigDetail.Controls.Add(this.label3);
            this.gupConfigDetail.Controls.Add(this.txtGateway1);
            this.gupConfigDetail.Controls.Add(this.lblGateway);
            this.gupConfigDetail.Controls.Add(this.txtDNS1);
            this.gupConfigDetail.Controls.Add(this.txtSubnet1);
            this.gupConfigDetail.Controls.Add(this.txtIPAddress1);
            this.gupConfigDetail.Controls.Add(this.lblSubnet);
            this.gupConfigDetail.Controls.Add(this.lblIPAddress);
            this.gupConfigDetail.Controls.Add(this.lblDNS);
            this.gupConfigDetail.Controls.Add(this.chkAutoIP);
            this.gupConfigDetail.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gupConfigDetail.Location = new System.Drawing.Point(172, 41);
            this.gupConfigDetail.Name = "gupConfigDetail";
            this.gupConfigDetail.Size = new System.Drawing.Size(350, 217);
            this.gupConfigDetail.TabIndex = 6;
            this.gupConfigDetail.TabStop = false;
            // 
            // chkAutoDNS
            // 
            this.chkAutoDNS.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAutoDNS.Location = new System.Drawing.Point(15, 139);
            this.chkAutoDNS.Name = "chkAutoDNS";
            this.chkAutoDNS.Size = new System.Drawing.Size(101, 24);
            this.chkAutoDNS.TabIndex = 13;
            this.chkAutoDNS.Text = "自动获取DNS";
            this.chkAutoDNS.CheckedChanged += new System.EventHandler(this.chkAutoDNS_CheckedChanged);
            // 
            // txtDNS2
            // 
            this.txtDNS2.Location = new System.Drawing.Point(120, 182);
            this.txtDNS2.Name = "txtDNS2";
            this.txtDNS2.Size = new System.Drawing.Size(101, 21);
            this.txtDNS2.TabIndex = 15;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(120, 166);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 12);
            this.label7.TabIndex = 21;
            this.label7.Text = "备用 DNS:";
            // 
            // txtGateway2
            // 
            this.txtGateway2.Location = new System.Drawing.Point(230, 112);
            this.txtGateway2.Name = "txtGateway2";
            this.txtGateway2.Size = new System.Drawing.Size(101, 21);
            this.txtGateway2.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(228, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 12);
            this.label4.TabIndex = 19;
            this.label4.Text = "默认网关 2;";
            // 
            // txtSubnet2
            // 
            this.txtSubnet2.Location = new System.Drawing.Point(122, 112);
            this.txtSubnet2.Name = "txtSubnet2";
            this.txtSubnet2.Size = new System.Drawing.Size(101, 21);
            this.txtSubnet2.TabIndex = 11;
            // 
            // txtIPAddress2
            // 
            this.txtIPAddress2.Location = new System.Drawing.Point(15, 112);
            this.txtIPAddress2.Name = "txtIPAddress2";
            this.txtIPAddress2.Size = new System.Drawing.Size(101, 21);
            this.txtIPAddress2.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(120, 96);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 16;
            this.label5.Text = "子网掩码 2:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 15;
            this.label6.Text = "IP地址 2:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 1);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 13;
            this.label3.Text = " 配置名称:";
            // 
            // txtGateway1
            // 
            this.txtGateway1.Location = new System.Drawing.Point(230, 67);
            this.txtGateway1.Name = "txtGateway1";
            this.txtGateway1.Size = new System.Drawing.Size(101, 21);
            this.txtGateway1.TabIndex = 9;
            // 
            // lblGateway
            // 
            this.lblGateway.AutoSize = true;
            this.lblGateway.Location = new System.Drawing.Point(228, 51);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(71, 12);
            this.lblGateway.TabIndex = 11;
            this.lblGateway.Text = "默认网关 1;";
            // 
            // txtDNS1
            // 
            this.txtDNS1.Location = new System.Drawing.Point(15, 182);
            this.txtDNS1.Name = "txtDNS1";
            this.txtDNS1.Size = new System.Drawing.Size(101, 21);
            this.txtDNS1.TabIndex = 14;
            // 
            // txtSubnet1
            // 
            this.txtSubnet1.Location = new System.Drawing.Point(122, 67);
            this.txtSubnet1.Name = "txtSubnet1";
            this.txtSubnet1.Size = new System.Drawing.Size(101, 21);
            this.txtSubnet1.TabIndex = 8;
            // 
            // txtIPAddress1
            // 
            this.txtIPAddress1.Location = new System.Drawing.Point(15, 67);
            this.txtIPAddress1.Name = "txtIPAddress1";
            this.txtIPAddress1.Size = new System.Drawing.Size(101, 21);
            this.txtIPAddress1.TabIndex = 7;
            // 
            // lblSubnet
            // 
            this.lblSubnet.AutoSize = true;
            this.lblSubnet.Location = new System.Drawing.Point(120, 51);
            this.lblSubnet.Name = "lblSubnet";
            this.lblSubnet.Size = new System.Drawing.Size(71, 12);
            this.lblSubnet.TabIndex = 3;
            this.lblSubnet.Text = "子网掩码 1:";
            // 
            // lblIPAddress
            // 
            this.lblIPAddress.AutoSize = true;
            this.lblIPAddress.Location = new System.Drawing.Point(13, 51);
            this.lblIPAddress.Name = "lblIPAddress";
            this.lblIPAddress.Size = new System.Drawing.Size(59, 12);
            this.lblIPAddress.TabIndex = 2;
            this.lblIPAddress.Text = "IP地址 1:";
            // 
            // lblDNS
            // 
            this.lblDNS.AutoSize = true;
            this.lblDNS.Location = new System.Drawing.Point(15, 166);
            this.lblDNS.Name = "lblDNS";
            this.lblDNS.Size = new System.Drawing.Size(59, 12);
            this.lblDNS.TabIndex = 1;
            this.lblDNS.Text = "首选 DNS:";
            // 
            // chkAutoIP
            // 
            this.chkAutoIP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkAutoIP.Location = new System.Drawing.Point(15, 24);
            this.chkAutoIP.Name = "chkAutoIP";
            this.chkAutoIP.Size = new System.Drawing.Size(82, 24);
            this.chkAutoIP.TabIndex = 6;
            this.chkAutoIP.Text = "自动获取IP";
            this.chkAutoIP.CheckedChanged += new System.EventHandler(this.chkUseDHCP_CheckedChanged);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(244, 38);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(253, 21);
            this.txtName.TabIndex = 5;
            // 
            // cbNetworkCard
            // 
            this.cbNetworkCard.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.cbNetworkCard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNetworkCard.Location = new System.Drawing.Point(172, 289);
            this.cbNetworkCard.Name = "cbNetworkCard";
            this.cbNetworkCard.Size = new System.Drawing.Size(350, 20);
            this.cbNetworkCard.TabIndex = 16;
            this.cbNetworkCard.SelectedValueChanged += new System.EventHandler(this.cbNetworkCard_SelectedValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(173, 269);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 13;
            this.label1.Text = "网卡:";
            // 
            // lblState
            // 
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(0, 17);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblState,
            this.tstState,
            this.tstNewVersionCheck});
            this.statusStrip1.Location = new System.Drawing.Point(0, 358);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(535, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 27;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tstState
            // 
            this.tstState.Name = "tstState";
            this.tstState.Size = new System.Drawing.Size(453, 17);
            this.tstState.Spring = true;
            this.tstState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tstNewVersionCheck
            // 
            this.tstNewVersionCheck.IsLink = true;
            this.tstNewVersionCheck.LinkColor = System.Drawing.Color.RoyalBlue;
            this.tstNewVersionCheck.Name = "tstNewVersionCheck";
            this.tstNewVersionCheck.Size = new System.Drawing.Size(67, 17);
            this.tstNewVersionCheck.Text = "新版本检测";
            this.tstNewVersionCheck.Click += new System.EventHandler(this.tstNewVersionCheck_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "配置列表：";
            // 
            // bwCheckVersion
            // 
            this.bwCheckVersion.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwCheckVersion_DoWork);
            this.bwCheckVersion.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwCheckVersion_RunWorkerCompleted);
            // 
            // bwApply
            // 
            this.bwApply.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwApply_DoWork);
            this.bwApply.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwApply_RunWorkerCompleted);
            // 
            // 系统ToolStripMenuItem
            // 
            this.系统ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShort,
            this.menuAbout,
            this.toolStripMenuItem1,
            this.menuExit});
            this.系统ToolStripMenuItem.Name = "系统ToolStripMenuItem";
            this.系统ToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.系统ToolStripMenuItem.Text = "系统(&S)";
            // 
            // menuAbout
            // 
            this.menuAbout.Name = "menuAbout";
            this.menuAbout.Size = new System.Drawing.Size(170, 22);
            this.menuAbout.Text = "关于";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(167, 6);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(170, 22);
            this.menuExit.Text = "退出(&X)";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.系统ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(535, 24);
            this.menuStrip1.TabIndex = 30;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuShort
            // 
            this.menuShort.Name = "menuShort";
            this.menuShort.Size = new System.Drawing.Size(170, 22);
            this.menuShort.Text = "创建桌面快捷方式";
            this.menuShort.Click += new System.EventHandler(this.menuShort_Click);
            // 
            // btnApply
            // 
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnApply.Image = ((System.Drawing.Image)(resources.GetObject("btnApply.Image")));
            this.btnApply.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnApply.Location = new System.Drawing.Point(439, 320);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(64, 26);
            this.btnApply.TabIndex = 17;
            this.btnApply.Text = "应 用";
            this.btnApply.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip.SetToolTip(this.btnApply, "应用");
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.Location = new System.Drawing.Point(57, 320);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(26, 26);
            this.btnAdd.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnAdd, "添加配置");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDel
            // 
            this.btnDel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
            this.btnDel.Location = new System.Drawing.Point(89, 320);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(26, 26);
            this.btnDel.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnDel, "删除配置");
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnConfigManage
            // 
            this.btnConfigManage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnConfigManage.Image = ((System.Drawing.Image)(resources.GetObject("btnConfigManage.Image")));
            this.btnConfigManage.Location = new System.Drawing.Point(121, 320);
            this.btnConfigManage.Name = "btnConfigManage";
            this.btnConfigManage.Size = new System.Drawing.Size(26, 26);
            this.btnConfigManage.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnConfigManage, "编辑配置");
            this.btnConfigManage.UseVisualStyleBackColor = true;
            this.btnConfigManage.Click += new System.EventHandler(this.btnConfigManage_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(535, 380);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.cbNetworkCard);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnConfigManage);
            this.Controls.Add(this.lbConfigList);
            this.Controls.Add(this.gupConfigDetail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IPHelper v1.2 Build 90110 - Vellator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.gupConfigDetail.ResumeLayout(false);
            this.gupConfigDetail.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region 窗体载入事件

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			ShowStateInfo("正在载入配置项目...");
			try
			{
				// Any exception while reading the stored settings is swallowed, leaving _ipinfo
				// null; the finally block still lists the adapters and shows the ready status.
				_ipinfo=IPConfigs.GetConfig();
			}
			catch
			{}
			finally
			{
				ShowNetworkCard();
				if(_ipinfo!=null)
				{
					ShowDetail();
				}
				ShowStateInfo("就绪");
			}
		}


		#endregion

		#region 配置列表选择更改事件
		private void lbConfigList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 after btnAdd clears the selection or after a delete, so the else
			// branch blanks every field for a new entry.
			if(lbConfigList.SelectedIndex>-1)
			{
				IPConfigInfo info=(IPConfigInfo)lbConfigList.SelectedItem;
				txtName.Text=info.Name;
				txtIPAddress1.Text=info.IPAddress1;
				txtSubnet1.Text=info.Subnet1;
				txtGateway1.Text=info.Gateway1;
				txtDNS1.Text=info.DNS1;
				txtIPAddress2.Text=info.IPAddress2;
				txtSubnet2.Text=info.Subnet2;
				txtGateway2.Text=info.Gateway2;
				txtDNS2.Text=info.DNS2;
				// Setting the auto-IP box raises chkUseDHCP_CheckedChanged when the value changes,
				// which may uncheck and disable auto DNS, so the stored AutoDNS value is applied
				// after it.
				chkAutoIP.Checked=info.AutoIP;
				chkAutoDNS.Checked=info.AutoDNS;
			}
			else
			{
				txtName.Text="";
				txtIPAddress1.Text="";
				txtSubnet1.Text="";
				txtGateway1.Text="";
				txtDNS1.Text="";
				txtIPAddress2.Text="";
				txtSubnet2.Text="";
				txtGateway2.Text="";
				txtDNS2.Text="";
				chkAutoIP.Checked=false;
				chkAutoDNS.Checked=false;
			}
		}

		#endregion

		#region 退出按钮事件

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#endregion

		#region 网络IP应用方式选择事件

		private void chkUseDHCP_CheckedChanged(object sender, System.EventArgs e)
		{
			// Auto DNS is offered only together with auto IP; turning auto IP off also unchecks
			// auto DNS, whose own handler then re-enables the DNS boxes.
			if(chkAutoIP.Checked)
			{
				// 默认DHCP模式
				txtIPAddress1.Enabled=false;
                txtSubnet1.Enabled = false;
                txtGateway1.Enabled = false;
                txtIPAddress2.Enabled = false;
                txtSubnet2.Enabled = false;
                txtGateway2.Enabled = false;
                chkAutoDNS.Enabled = true;
				return;
			}
			else
			{
				// 静态地址
				txtIPAddress1.Enabled=true;
                txtSubnet1.Enabled = true;
                txtGateway1.Enabled = true;
                txtIPAddress2.Enabled = true;
                txtSubnet2.Enabled = true;
                txtGateway2.Enabled = true;
				chkAutoDNS.Checked=false;
				chkAutoDNS.Enabled=false;
			}

		}

		#endregion

		#region 网卡选择变更事件
		private void cbNetworkCard_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// The combo box is narrower than some adapter names, so the full name is shown as its
			// tooltip.
			toolTip.SetToolTip(cbNetworkCard,cbNetworkCard.Text);
		}
		#endregion

		#region 应用按钮事件

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// These checks return at the first failure, so the user sees one message per click.
			if(lbConfigList.Items.Count==0)
			{
				MessageBox.Show("请先输入一组配置并保存后再进行设置。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			if(cbNetworkCard.Text=="")
			{
				MessageBox.Show("请选择将要应用配置的网卡。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			if(lbConfigList.SelectedIndex<0)
			{
				MessageBox.Show("请从配置列表中选择将要应用的配置。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}

			if((txtIPAddress1.Text.Trim()=="" && txtSubnet1.Text.Trim()!="")||(txtIPAddress1.Text.Trim()!="" && txtSubnet1.Text.Trim()==""))
			{
				MessageBox.Show("IP 地址和子网掩码需要配对输入，第一组 IP 地址不完整。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
            if ((txtIPAddress2.Text.Trim() == "" && txtSubnet2.Text.Trim() != "") || (txtIPAddress2.Text.Trim() != "" && txtSubnet2.Text.Trim() == ""))
            {
                MessageBox.Show("IP 地址和子网掩码需要配对输入，第二组 IP 地址不完整。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
			// Two equal non-empty DNS entries are refused; two blank entries pass.
			if(txtDNS1.Text.Trim()==txtDNS2.Text.Trim() && txtDNS1.Text.Trim()!="")
			{
				MessageBox.Show("备选 DNS 服务器地址不能与首选 DNS 服务器地址相同。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
            setIPInfo = new IPConfigInfo(txtName.Text, txtIPAddress1.Text.Trim(), txtSubnet1.Text.Trim(), txtGateway1.Text.Trim(),
                                            txtIPAddress2.Text.Trim(), txtSubnet2.Text.Trim(), txtGateway2.Text.Trim(),
                                            txtDNS1.Text.Trim(), txtDNS2.Text.Trim(), chkAutoIP.Checked, chkAutoDNS.Checked);
			// The adapter text is captured now because the worker must not read cbNetworkCard.
			strNetworkCard=cbNetworkCard.Text;
			ShowStateInfo("正在应用网卡设置，这可能需要几秒到几十秒钟时间，请稍候...");
			btnApply.Enabled=false;
			// Reset before starting, since the worker only ever sets this to false.
			applyResult=true;
			// The button is disabled above, and MainForm_FormClosing refuses to close while this
			// worker is busy.
			bwApply.RunWorkerAsync();
		}

		#endregion

		#region 后台应用配置

		private void bwApply_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				// Runs on a worker thread; errors are not passed through e.Error but recorded in
				// applyResult.
				WMIHandler.ApplyConfig(setIPInfo,strNetworkCard);
			}
			catch(Exception)
			{
				applyResult=false;
			}
		}

		#endregion

		#region 应用配置完成

		private void bwApply_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Runs back on the UI thread, so showing messages and re-enabling the button are
			// allowed here.
			if(applyResult==false)
			{
				MessageBox.Show("应用该设置时出现异常，设置失败。","错误",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				ShowStateInfo("就绪。");
			}
			else
			{
				ShowStateInfo("设置成功。如您已经打开网卡属性对话框，需关闭后重新打开才能显示新的设置。");
			}
			btnApply.Enabled=true;
		}
		#endregion

		#region 显示详细数据

		private void ShowDetail()
		{
			// Called only when _ipinfo is not null; the first entry is then selected, which fills
			// the edit fields through the selection handler.
			for(int i=0;i<_ipinfo.Length;i++)
			{
				lbConfigList.Items.Add(_ipinfo[i]);
			}
			if(lbConfigList.Items.Count>0)
				lbConfigList.SelectedIndex=0;
		}

		#endregion

		#region 显示状态信息
		private void ShowStateInfo(string msg)
		{
			tstState.Text=msg;
		}
		#endregion

		#region 显示网卡信息

		private void ShowNetworkCard()
		{
			cbNetworkCard.Items.Clear();
			// Clears first so a repeated call does not duplicate entries; every element of the
			// returned list is cast to string.
			ArrayList list=WMIHandler.GetNetworkList();
			foreach(string s in list)
			{
				cbNetworkCard.Items.Add(s);
			}
		}

		#endregion

		#region 退出事件

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#endregion

		#region 编辑/创建配置

		private void btnConfigManage_Click(object sender, System.EventArgs e)
		{
			// Only the name is required; each address field may be left empty because IsIP accepts
			// an empty string.
			if(txtName.Text.Length==0)
			{
				MessageBox.Show("请填写配置名称。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			// Both groups go through IsIP, so a filled field must be a dotted IPv4 address and an
			// empty one passes.
			if(!IsIP(txtIPAddress1.Text.Trim()) || !IsIP(txtIPAddress2.Text.Trim()))
			{
				MessageBox.Show("请正确填写 IP 地址。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			if(!IsIP(txtSubnet1.Text.Trim()) || !IsIP(txtSubnet2.Text.Trim()))
			{
				MessageBox.Show("请正确填写子网掩码。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			if(!IsIP(txtGateway1.Text.Trim()) || !IsIP(txtGateway2.Text.Trim()))
			{
				MessageBox.Show("请正确填写默认网关。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			if(!IsIP(txtDNS1.Text.Trim()) || !IsIP(txtDNS2.Text.Trim()))
			{
				MessageBox.Show("请正确填写 DNS 服务器地址。","提示",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1);
				return;
			}
			// With a selected entry the item is replaced in place, which keeps its position; with
			// no selection a new entry is appended.
			if(lbConfigList.SelectedIndex>-1)
			{
				lbConfigList.Items[lbConfigList.SelectedIndex]=new IPConfigInfo(txtName.Text,
					txtIPAddress1.Text.Trim(),txtSubnet1.Text.Trim(),txtGateway1.Text.Trim(),
                    txtIPAddress2.Text.Trim(), txtSubnet2.Text.Trim(), txtGateway2.Text.Trim(),
                    txtDNS1.Text.Trim(), txtDNS2.Text.Trim(), chkAutoIP.Checked, chkAutoDNS.Checked);
			}
			else
			{
				// The new entry is appended and selected so the next save or apply refers to it.
				setIPInfo=new IPConfigInfo(txtName.Text,
					txtIPAddress1.Text.Trim(),txtSubnet1.Text.Trim(),txtGateway1.Text.Trim(),
                    txtIPAddress2.Text.Trim(), txtSubnet2.Text.Trim(), txtGateway2.Text.Trim(),
                    txtDNS1.Text.Trim(), txtDNS2.Text.Trim(), chkAutoIP.Checked, chkAutoDNS.Checked);
				lbConfigList.Items.Add(setIPInfo);
				lbConfigList.SelectedIndex=lbConfigList.Items.Count-1;
			}
			// Save writes the whole list; on failure the list box still shows the change although
			// the stored settings do not hold it.
			if(!Save())
			{
				MessageBox.Show("保存配置文件时出错，保存失败。","错误",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
			}
		}

		#endregion

		#region IP地址合法性检验

		public static bool IsIP(string ip)
		{
			// Empty means "not set" and counts as valid, which lets optional fields such as the
			// second address stay blank.
			if(ip=="")
				return true;
			const string pattern="^((2[0-4]\\d|25[0-5]|[01]?\\d\\d?)\\.){3}(2[0-4]\\d|25[0-5]|[01]?\\d\\d?)$";
			return Regex.IsMatch(ip,pattern);
		}

		#endregion

		#region 删除配置

		private void btnDel_Click(object sender, System.EventArgs e)
		{
			DialogResult dr=MessageBox.Show("删除后将不能恢复，是否确认删除？","提示",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2);
			// The dialog defaults to No, so pressing Enter keeps the entry.
			if(dr==DialogResult.No)
				return;
			else
				lbConfigList.Items.Remove(lbConfigList.SelectedItem);
			if(!Save())
			{
				MessageBox.Show("保存配置文件时出错，保存失败。","错误",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
			}
		}

		#endregion

		#region  保存配置数据
		private bool Save()
		{
			bool ret;
			try
			{
				// The array follows list box order, so the stored order matches what the user
				// sees.
				IPConfigInfo[] ipinfo=new IPConfigInfo[lbConfigList.Items.Count];
				for(int i=0;i<lbConfigList.Items.Count;i++)
				{
					ipinfo[i]=(IPConfigInfo)lbConfigList.Items[i];
				}
				IPConfigs.SaveConfig(ipinfo);
				ret=true;
			}
			catch
			{
				ret=false;
			}
			return ret;
		}
		#endregion

		#region 添加配置
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Clearing the selection raises SelectedIndexChanged, which blanks the fields; the
			// next click on the edit-config button then adds instead of replacing.
			lbConfigList.SelectedIndex=-1;
		}
		#endregion

		#region 检测版本
		private void tstNewVersionCheck_Click(object sender, System.EventArgs e)
		{
			// A check already running reports its own result.
			if(bwCheckVersion.IsBusy)
				return;
			ShowStateInfo("正在检测新版本...");
			bwCheckVersion.RunWorkerAsync();
		}
		#endregion

		#region 检测版本后台线程
		private void bwCheckVersion_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				// The service URL is set on each call, so the proxy's built-in address is not
				// used.
				com.vellator.www.Service1 service=new com.vellator.www.Service1();
				service.Url="http://updates.example/checkversion.asmx";
				string[] result=service.CheckVersion(PID,BuildNo);
				// A null result means no newer build; otherwise indexes 0, 1 and 2 hold version,
				// download address and notes, and any exception here, including a shorter array,
				// becomes "ERROR".
				if(result!=null)
				{
					checkMsg="当前有新版本发布。\r\n\r\n";
					checkMsg+="版 本 号：\r\n"+result[0]+"\r\n\r\n";
					checkMsg+="下载地址：\r\n"+result[1]+"\r\n\r\n";
					// The notes carry "<br/>" line breaks, turned into CRLF for the message box.
					checkMsg+="更新内容：\r\n"+result[2].Replace("<br/>","\r\n");
					checkMsg+="\r\n\r\n现在就访问官方网站？";
				}
				else
				{
					checkMsg="当前无新版本发布。";
				}
			}
			catch
			{
				checkMsg="ERROR";
			}
		}
	
		#endregion

		#region 检测版本完成
		private void bwCheckVersion_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ShowStateInfo("就绪。");
			// The worker wrote checkMsg before this handler runs, so reading it here sees the
			// final text.
			if(checkMsg=="ERROR")
			{
				MessageBox.Show("未能连接到服务器，请检测您的计算机是否连接到Internet。","错误",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				return;
			}
			
			// The no-update case is found by exact text match, so this literal must stay equal to
			// the one set in the worker.
			if(checkMsg=="当前无新版本发布。")
			{
				MessageBox.Show(checkMsg,"新版本检测结果",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
			}
			else
			{
				DialogResult dr=MessageBox.Show(checkMsg,"新版本检测结果",MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
				if(dr==DialogResult.Yes)
				{
					Process p=new Process();
					p.StartInfo.FileName="http://updates.example/iphelper";
					p.Start();
				}
			}
		}

		#endregion

		#region 退出处过滤
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		
			// Closing is cancelled while either worker runs; after the message the user must try
			// to close again.
			if(bwApply.IsBusy)
			{
				e.Cancel=true;
				MessageBox.Show("正在应用网卡设置，请结束后再退出。","提示",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
				return;
			}
		
		
			if(bwCheckVersion.IsBusy)
			{
				e.Cancel=true;
				MessageBox.Show("正在检测新版本，请结束后再退出。","提示",MessageBoxButtons.OK,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
				return;
			}
		}
		#endregion

		private void chkAutoDNS_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checked disables both DNS boxes; unchecked enables them, including when
			// chkUseDHCP_CheckedChanged clears auto DNS.
			if(chkAutoDNS.Checked)
			{
				txtDNS1.Enabled=false;
				txtDNS2.Enabled=false;
			}
			else
			{
				txtDNS1.Enabled=true;
				txtDNS2.Enabled=true;
			}
			
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout about=new frmAbout();
			about.Show();
		}

		private void menuShort_Click(object sender, System.EventArgs e)
		{
			try
			{
				IWshRuntimeLibrary.WshShell shell=new IWshRuntimeLibrary.WshShellClass();
				// Uses the Windows Script Host COM object; an existing shortcut with the same name
				// on the desktop is overwritten when saved.
				IWshRuntimeLibrary.IWshShortcut targetLink=(IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)+@"\IPHelper.lnk");
				targetLink.TargetPath=Assembly.GetExecutingAssembly().Location;
				// The working directory is the process's current directory, which may differ from
				// the folder of the target executable.
				targetLink.WorkingDirectory=Environment.CurrentDirectory;
				targetLink.WindowStyle=1;
				targetLink.Description="IPHelper";
				targetLink.Save();
			}
			catch
			{
				MessageBox.Show("创建桌面快捷方式时出现异常，创建失败。","错误",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
			}
			
		}
		
	}
}
