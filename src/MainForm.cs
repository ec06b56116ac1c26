/*
 * Runs as a tray-only app: Main starts the message loop on a minimized form hidden from the
 * taskbar, and the notify icon's context menu is the only interface. Each menu click creates a new
 * Parser, Upload or Config instance and runs it synchronously on the UI thread. The parse, upload
 * and combined items are kept in public static fields so they can be reached from outside this
 * form.
 */
using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace luaParser
{
	/// <summary>
	/// Beschreibung für MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.ComponentModel.IContainer components;
		public static System.Windows.Forms.MenuItem miParsen;
		public static System.Windows.Forms.MenuItem miUpload;
		public static System.Windows.Forms.MenuItem miParsenUpload;
		public static System.Windows.Forms.MenuItem miCharaktere;

		#region erzeuge Programm und setzte Kontext
		public MainForm()
		{
			// Names the UI thread with the Major.Minor version, for example "luaParser_1.2".
			Thread.CurrentThread.Name = "luaParser_" + ProgramInfo.VersionString;
			// Runs before InitializeComponent and before the configuration checks that set which
			// menu items are enabled.
			Config.checkConfigVersion();
			InitializeComponent();
			notifyIcon.Text = "LuaParser v" + ProgramInfo.VersionString;
			ContextMenu cm = new ContextMenu();
			miParsenUpload = new MenuItem("Parsen + Upload", new System.EventHandler(this.ParsenUpload_Click));
			// The combined action needs both the Lua and the FTP settings, so it is disabled if
			// either check fails; these checks run only once, here.
			if(!Config.checkLuaValues() || !Config.checkFtpValues()){
				miParsenUpload.Enabled = false;
			}
			// The explicit indexes set the menu order from top to bottom, from "Parsen + Upload"
			// at 0 to "Beenden" at 4.
			cm.MenuItems.Add(0, miParsenUpload);
			miUpload = new MenuItem("Upload", new System.EventHandler(this.Upload_Click));
			if(!Config.checkFtpValues()){
				miUpload.Enabled = false;
			}
			cm.MenuItems.Add(1, miUpload);
			miParsen = new MenuItem("Parsen", new System.EventHandler(this.Parsen_Click));
			if(!Config.checkLuaValues()){
				miParsen.Enabled = false;
			}
            cm.MenuItems.Add(2, miParsen);
            cm.MenuItems.Add(3, new MenuItem("Konfiguration", new System.EventHandler(this.Konfiguration_Click)));            
            cm.MenuItems.Add(4, new MenuItem("Beenden", new System.EventHandler(this.Beenden_Click)));			
			notifyIcon.ContextMenu = cm;	
		}
		#endregion

		#region Methoden zum aufrufen anderer Formulare
		/// <summary>
		/// Zeigt das Charakterformular an
		/// </summary>
		private void Charaktere_Click(object sender, System.EventArgs e)
		{
			Charaktere c = new Charaktere();
			c.Activate();
			c.Show();
		}
		#endregion

		#region Methoden zum starten des Parses und Uploads und zum beenden
		/// <summary>
		/// Startet Parsen und Upload
		/// </summary>
		private void ParsenUpload_Click(object sender, System.EventArgs e)
		{
			Parser p = new Parser();
			// The parse finishes before the upload starts, because both calls run synchronously on
			// the click handler.
			p.parseLua();
			Upload u = new Upload();
			u.uploadFile();
		}

		/// <summary>
		/// Startet nur den Upload
		/// </summary>
		private void Upload_Click(object sender, System.EventArgs e)
		{
			Upload u = new Upload();
			u.uploadFile();
		}

		/// <summary>
		/// Startet nur den Parser
		/// </summary>
		private void Parsen_Click(object sender, System.EventArgs e)
		{
			Parser p = new Parser();
			p.parseLua();
		}

		/// <summary>
		/// Zeigt das Konfigurationsformular an
		/// </summary>
		private void Konfiguration_Click(object sender, System.EventArgs e)
		{
			Config c = new Config();
			c.Activate();
			c.Show();
		}

		/// <summary>
		/// Beendet das Programm
		/// </summary>
		private void Beenden_Click(object sender, System.EventArgs e)
		{
			// Closing the form passed to Application.Run ends the message loop, so the program
			// exits.
			this.Close();
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					// The container owns the notify icon, so disposing it also removes the icon
					// from the tray.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows-Formular-Designercode
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			// 
			// notifyIcon
			// 
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = resources.GetString("notifyIcon.Text");
			this.notifyIcon.Visible = ((bool)(resources.GetObject("notifyIcon.Visible")));
			// 
			// MainForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "MainForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
		}
		#endregion
		
		#region Hauptmethoden
		/// <summary>
		/// Windows Forms requires a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}
		#endregion
	}
}
