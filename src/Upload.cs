using System;
using System.IO;
using System.Windows.Forms;
using EnterpriseDT.Net.Ftp;

namespace luaParser
{
	/// <summary>
	/// Diese Klasse ist für den FTP-Upload vorhanden.
	/// </summary>
	public class Upload
	{
		public Upload()
		{
		}

		/// <summary>
		/// Methode zum Upload der Datei
		/// </summary>
		public void uploadFile()
		{
			// Variablen aus config holen
			string[] config = Config.getConfig();
			// The fixed config indices are: 4 host, 5 user, 6 password, 7 target directory and 8
			// transfer mode.
			string host = config[4];
			string user = config[5];
			string password = config[6];
			string source = config[1]+"\\"+config[2];
			string fileName = config[2];
			string ziel = config[7];
			// Ist der Passive-Modus aktiv?
			bool mode;
			// Only the exact text "Passive" selects passive mode. Any other value means active
			// mode.
			if(config[8].Equals("Passive")){
				mode = true;
			}else{
				mode = false;
			}
			
			// check if there is an "/" at the end
			if(!ziel.EndsWith("/")){
				// Keeps the joined path correct, e.g. "web" and "profile.xml" give
				// "web/profile.xml".
				ziel = ziel+"/";
			}
			
			// Datei upladen
			//1 - erst testen ob die Datei existiert
			if(!File.Exists (source)){
				MessageBox.Show("Der Dateipfad "+source+" konnte nicht gefunden werden!","Fehler",MessageBoxButtons.OK);
				return;
			}
			// 2 - dann upload versuchen
			FTPClient FTPC = null;
			try {
				FTPC = new FTPClient(host);
				FTPC.Login(user, password);
				
				// connect mode (1 == active, 2 == passive)
				if(mode){
					// The mode is set after login and before the transfer that uses it.
					FTPC.ConnectMode = FTPConnectMode.PASV;
				}else{
					FTPC.ConnectMode = FTPConnectMode.ACTIVE;
				}
	
				// ASCII mode lets the server convert line endings of the XML file.
				FTPC.TransferType = FTPTransferType.ASCII;
				FTPC.Put(source, ziel+fileName);
				FTPC.Quit();
			} catch(Exception e){
				MessageBox.Show("Fehler beim Upload\nFehler: "+e.Message,"Fehler",MessageBoxButtons.OK);
				// Schließt die Verbindung, die nach einem Fehler bei Login oder Put noch offen ist.
				if(FTPC != null){
					FTPC.Quit();
				}
			}
		}

	}
}
