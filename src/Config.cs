using System;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;

namespace luaParser
{
	/// <summary>
	/// Konfigurationsformular und Zugriff auf die gespeicherten Einstellungen.
	/// Index: 0 Lua-Datei, 1 XML-Verzeichnis, 2 XML-Dateiname, 3 Stylesheet, 4 FTP-Host,
	/// 5 FTP-Benutzer, 6 FTP-Passwort, 7 FTP-Zielverzeichnis, 8 Modus ("Passive" oder "Active")
	/// </summary>
	public class Config : System.Windows.Forms.Form
	{
		// Elementnamen in der Konfigurationsdatei und Beschriftungen im Formular, nach Index
		private static string[] keys = {"luaDatei", "xmlVerzeichnis", "xmlDatei", "stylesheet", "ftpHost", "ftpUser", "ftpPasswort", "ftpVerzeichnis", "modus"};
		private static string[] labels = {"Lua-Datei", "XML-Verzeichnis", "XML-Dateiname", "Stylesheet", "FTP-Host", "FTP-Benutzer", "FTP-Passwort", "FTP-Zielverzeichnis", "Modus"};
		// Die Konfigurationsdatei liegt neben dem Programm
		private static string configPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\config.xml";

		private System.Windows.Forms.TextBox[] tbValues;
		private System.Windows.Forms.ComboBox cbModus;
		private System.Windows.Forms.Button btnSpeichern;
		private System.Windows.Forms.Button btnAbbrechen;

		#region erzeuge Formular mit den gespeicherten Werten
		public Config()
		{
			InitializeComponent();
			string[] config = getConfig();
			for(int i = 0; i < tbValues.Length; i++){
				tbValues[i].Text = config[i];
			}
			cbModus.SelectedItem = config[8];
		}
		#endregion

		#region Methoden zum Lesen, Prüfen und Speichern der Einstellungen
		/// <summary>
		/// Legt eine neue, leere Konfiguration an, wenn keine vorhanden ist
		/// oder sie von einer anderen Programmversion stammt
		/// </summary>
		public static void checkConfigVersion()
		{
			string version = null;
			try{
				XmlDocument doc = new XmlDocument();
				doc.Load(configPath);
				version = doc.DocumentElement.GetAttribute("version");
			}catch{
				// keine oder keine lesbare Konfiguration
			}
			if(version != ProgramInfo.VersionString){
				saveConfig(new string[]{"", "", "", "", "", "", "", "", "Passive"});
			}
		}

		/// <summary>
		/// Gibt die gespeicherten Einstellungen nach Index zurück
		/// </summary>
		public static string[] getConfig()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(configPath);
			string[] config = new string[keys.Length];
			for(int i = 0; i < keys.Length; i++){
				config[i] = doc.DocumentElement[keys[i]].InnerText;
			}
			return config;
		}

		/// <summary>
		/// Gibt die Einstellungen zum Parsen zurück, oder null, wenn sie nicht
		/// gelesen werden können oder unvollständig sind
		/// </summary>
		public static string[] getGlobalSettings()
		{
			try{
				if(checkLuaValues()){
					return getConfig();
				}
			}catch{
				// Konfiguration nicht lesbar
			}
			return null;
		}

		/// <summary>
		/// Prüft, ob Lua-Datei, XML-Verzeichnis und XML-Dateiname angegeben sind
		/// </summary>
		public static bool checkLuaValues()
		{
			string[] config = getConfig();
			return !config[0].Equals("") && !config[1].Equals("") && !config[2].Equals("");
		}

		/// <summary>
		/// Prüft, ob FTP-Host und FTP-Benutzer angegeben sind
		/// </summary>
		public static bool checkFtpValues()
		{
			string[] config = getConfig();
			return !config[4].Equals("") && !config[5].Equals("");
		}

		/// <summary>
		/// Speichert die Einstellungen mit der Programmversion
		/// </summary>
		public static void saveConfig(string[] config)
		{
			XmlTextWriter w = new XmlTextWriter(configPath, System.Text.Encoding.UTF8);
			w.Formatting = Formatting.Indented;
			w.WriteStartElement("luaParser");
			w.WriteAttributeString("version", ProgramInfo.VersionString);
			for(int i = 0; i < keys.Length; i++){
				w.WriteElementString(keys[i], config[i]);
			}
			w.WriteEndElement();
			w.Close();
		}
		#endregion

		#region Methoden der Buttons
		/// <summary>
		/// Speichert die Einstellungen und gibt die Menüpunkte danach frei oder sperrt sie
		/// </summary>
		private void Speichern_Click(object sender, System.EventArgs e)
		{
			string[] config = new string[keys.Length];
			for(int i = 0; i < tbValues.Length; i++){
				config[i] = tbValues[i].Text;
			}
			config[8] = cbModus.Text;
			saveConfig(config);
			// dieselben Prüfungen wie im Konstruktor von MainForm
			MainForm.miParsenUpload.Enabled = checkLuaValues() && checkFtpValues();
			MainForm.miUpload.Enabled = checkFtpValues();
			MainForm.miParsen.Enabled = checkLuaValues();
			this.Close();
		}

		/// <summary>
		/// Schließt das Formular, ohne zu speichern
		/// </summary>
		private void Abbrechen_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Windows-Formular-Designercode
		/// <summary>
		/// Legt je Einstellung ein Label und ein Eingabefeld an, dazu die Buttons.
		/// </summary>
		private void InitializeComponent()
		{
			for(int i = 0; i < labels.Length; i++){
				Label label = new Label();
				label.Text = labels[i];
				label.Location = new Point(8, 11 + i * 26);
				label.Size = new Size(120, 20);
				this.Controls.Add(label);
			}
			this.tbValues = new TextBox[8];
			for(int i = 0; i < tbValues.Length; i++){
				this.tbValues[i] = new TextBox();
				this.tbValues[i].Location = new Point(130, 8 + i * 26);
				this.tbValues[i].Size = new Size(250, 20);
				this.Controls.Add(this.tbValues[i]);
			}
			this.tbValues[6].PasswordChar = '*';
			// 
			// cbModus
			// 
			this.cbModus = new ComboBox();
			this.cbModus.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbModus.Items.AddRange(new object[] {"Passive", "Active"});
			this.cbModus.Location = new Point(130, 8 + 8 * 26);
			this.cbModus.Size = new Size(250, 21);
			this.Controls.Add(this.cbModus);
			// 
			// btnSpeichern
			// 
			this.btnSpeichern = new Button();
			this.btnSpeichern.Text = "Speichern";
			this.btnSpeichern.Location = new Point(214, 246);
			this.btnSpeichern.Size = new Size(80, 24);
			this.btnSpeichern.Click += new System.EventHandler(this.Speichern_Click);
			this.Controls.Add(this.btnSpeichern);
			// 
			// btnAbbrechen
			// 
			this.btnAbbrechen = new Button();
			this.btnAbbrechen.Text = "Abbrechen";
			this.btnAbbrechen.Location = new Point(300, 246);
			this.btnAbbrechen.Size = new Size(80, 24);
			this.btnAbbrechen.Click += new System.EventHandler(this.Abbrechen_Click);
			this.Controls.Add(this.btnAbbrechen);
			// 
			// Config
			// 
			this.ClientSize = new Size(392, 280);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "Config";
			this.Text = "Konfiguration";
		}
		#endregion
	}
}
