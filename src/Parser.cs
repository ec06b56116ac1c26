using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace luaParser
{
	/// <summary>
	/// Enthält alle Methoden zum Parsen der Lua-Datei und erstellen der XML-Datei
	/// </summary>
	public class Parser
	{
		// Merker für Ebenenposition
		private int bracketMerker;
		
		public Parser()
		{
		}

		#region Methoden zum Säubern der Lua-Werte
		/// <summary>
		/// Entfernt unnötige Zeichen und gibt den bereinigten Inhalt zurück.
		/// </summary>
		public static string cutContent(string val, int type)
		{
			// Anführungszeichen schneiden
			val = cutQuotes(val);

			// Umlaute von Elementen schneiden
			if(type == 0){
				// Type 0 marks an XML element name. Only names get umlauts turned into letter
				// pairs here and lose their parentheses in cutAhead.
				val = cutUmlaute(val);
			}

			// restlichen Content prüfen und bereinigen
			val = cutAhead(val, type);
			return val;
		}
		
		/// <summary>
		/// Entfernt unnötige Zeichen und gibt den bereinigten Inhalt zurück.
		/// </summary>
		public static string cutAhead(string val, int type)
		{
			// Alle störenden Zeichen entfernen, Sonderzeichen ersetzen.
			
			// Klammern bei Elementen entfernen
			if(type == 0){
				// Parentheses are removed from element names only; values keep them.
				val = val.Replace("(","");
				val = val.Replace(")","");
			}
			// <br> durch ° ersetzen
			val = val.Replace("<br>","°");
			// |cff00ff00 und |r durch { und } ersetzen
			val = val.Replace("|cff00ff00<","{");
			// The full colour code must be replaced before the plain < and > below, or its
			// "|cff00ff00" part would stay behind. Example: "|cff00ff00<Heal>|r" becomes "{Heal}".
			val = val.Replace(">|r","}");
			// Apostrophe und spitze Klammern entfernen
			val = val.Replace("'","");
			val = val.Replace("<","{");
			val = val.Replace(">","}");
			
			// Prüfen ob Zeichenkette mit Anführungszeichen vorhanden ist-> return Result
			Match m = Regex.Match(val, "\"([^\"]+)\"");
			if(m.Success){
				// Returns the trimmed text inside the first pair of double quotes, e.g. "Anton"
				// gives Anton. Empty quotes do not match, so they fall through to the digit
				// search.
				return m.ToString().Substring(1, m.Length - 2).Trim();
			}
			
			// Prüfen ob nur Zahlen vorhanden sind -> return Result
			m = Regex.Match(val, "\\d+");
			if(m.Success){
				// Without quotes only the first run of digits is kept, e.g. [12] gives 12 and -5
				// gives 5. Input with neither quotes nor digits yields "_error".
				return m.ToString().Trim();
			}
			
			// if there is no match in any above case ^^
			return "_error";
		}

		/// <summary>
		/// Tauscht die im WoW verwendeten Buchstaben Ö,Ä,Ü und auch ß gegen deutsche Umlaute aus.
		/// </summary>
		private static string cutUmlaute(string val)
		{
			// Buchstaben zuerst in der Mitte ersetzen
			string content = val.Replace("ö", "oe");
			// Example: "Größe" becomes "Groesse".
			content = content.Replace("ü", "ue");
			content = content.Replace("ä", "ae");
			content = content.Replace("Ä","Ae");
			content = content.Replace("Ü","Ue");
			content = content.Replace("Ö","Oe");
			content = content.Replace("ß","ss");
			return content;
		}

		/// <summary>
		/// Tauscht die im WoW verwendeten Buchstaben Ö,Ä,Ü und auch ß gegen deren UTF8-Values aus.
		/// </summary>
		private static string cutUmlauteValue(string val)
		{
			// Buchstaben zuerst in der Mitte ersetzen
			string content = val.Replace("ö", "&#246;");
			content = content.Replace("ü", "&#252;");
			content = content.Replace("ä", "&#228;");
			content = content.Replace("Ä","&#196;");
			content = content.Replace("Ü","&#220;");
			content = content.Replace("Ö","&#214;");
			content = content.Replace("ß","&#223;");
			return content;
		}

		/// <summary>
		/// Entfernt alle im String befindlichen Quotes.
		/// </summary>
		private static string cutQuotes(string val)
		{
			// The pattern matches a backslash followed by a quote, i.e. a Lua escaped quote. It is
			// removed so it cannot end the quoted span searched in cutAhead, e.g. "Der \"Held\""
			// becomes "Der Held".
			return Regex.Replace(val, "(\\\\\")", "");
		}

		/// <summary>
		/// Wandelt Leerzeichen aus XML-Elementen in "_" um
		/// </summary>
		private string cutBlanks(string val)
		{
			// XML element names cannot contain spaces.
			if(val.IndexOf(" ")>=0){
				val = val.Replace(" ", "_");
			}
			return val;
		}

		/// <summary>
		/// Prüft, ob der Node eine Ganzzahl ist, und gibt dann true zurück.
		/// Gibt sonst false zurück.
		/// </summary>
		private bool checkForIntegerNode(string node)
		{
			bool node_is_integer_value = false;

			try{
				// Empty text, non-digits and values outside the Int32 range all make int.Parse
				// throw, so they report false.
				int.Parse(node);
				node_is_integer_value = true;
			}catch{
				node_is_integer_value = false;
			}
			return node_is_integer_value;
		}

		/// <summary>
		/// Durchsucht String nach LeerElementen und Zeilenumbrüchen und passt sie an
		/// </summary>
		private void trimBlankElements(string nodeval, string elementval, XmlBuilder xb)
		{
			string node = nodeval.Trim();
			string element = elementval.Trim();

			if(element.IndexOf("\t") >= 0){// No tabulators allowed
				// Tabs inside a value are replaced by the marker "|°|".
				element = element.Replace("\t", "|°|");
			}
			// If the string has a return value, we need more work ...
			if(node.IndexOf(": ") >= 0){
				// For a key such as "Rang: Meister" the element name is the text after the first
				// colon, here "Meister". This needs ": " in the key.
				node = cutContent(node, 0);
				node = node.Split(':')[1].Trim();
				xb.writeXmlValue(node, cutContent(element, 1));
		    // if there are only spaces ...
			}else if(node.IndexOf(" ") >= 0){
				node = cutBlanks(node);
				xb.writeXmlValue(cutContent(node, 0), cutContent(element, 1));
			}else{
				xb.writeXmlValue(cutContent(node, 0), cutContent(element, 1));
			}
		}
		
		private void tryTrimNumberElements(string node, XmlBuilder xb)
		{
			node = cutBlanks(node);
			// Type -1 only extracts quoted text or digits. An integer key gets the prefix "item"
			// because an XML name may not start with a digit, e.g. [3] becomes item3.
			if(checkForIntegerNode(cutAhead(node, -1))){
				xb.startXmlElement("item" + cutContent(node, 1));
			}else{
				// erstes Element ohne Anführungszeichen und ohne Sonderzeichen
				if(node.IndexOf(" ")>=0){node = node.Replace(" ","");}
				// Colons are removed because XML reads a colon in a name as a prefix separator.
				if(node.IndexOf(":")>=0){node = node.Replace(":","");}
				xb.startXmlElement(cutContent(node, 0));
			}
		}
		#endregion

		/// <summary>
		/// Startet das Parsen der Lua-Datei und erstellt die XML-Ausgabe
		/// </summary>
		public bool parseLua()
		{
			// Konfiguration laden und speichern
			string[] config = Config.getGlobalSettings();
			if(config==null){
				MessageBox.Show("Fehler beim Parsen","Fehler",MessageBoxButtons.OK);
				return true;
			}
			// config[0] is opened directly as the Lua file. Indices 1 and 2 give the output
			// directory and file name, and index 3 gives the stylesheet.
			string luaFile = config[0];	// lua-Datei
			// Output zusammenbasteln
         	string output = config[1] + "\\" + config[2];	// xml-Verzeichnis + Dateiname

			// XML-Builder initialisieren
			XmlBuilder xb = new XmlBuilder(output);
			// Creates the output file. It must run before any element is written.
			xb.setXmlStart(config[3]);
			
			// Variablen initialisieren
			bracketMerker = 0;
         	
			//	Datei öffnen
			using (StreamReader sr = new StreamReader(luaFile, System.Text.Encoding.UTF8))
			{

			/// ****** Schleife in der die Daten aus der Lua-Datei gelesen werden... ******
			// Variablen für den Abschnitt bzw. die Position in der Datei
			bool gefunden = false;
            string str;
			bool hasTalents =  false;
			bool hasProfessions =  false;
            string firstWord = "";
            string actualWord = "";
			while ( (str=sr.ReadLine()) != null) 
            {
                // Wenn wir myProfile finden ...
                if (str.ToLower().Trim().IndexOf("myprofile") >=0 && !(str.Equals("")))
                {
                    // Lines before the first one containing "myprofile" (any case) are skipped.
                    gefunden = true;
                }
                if (gefunden == true)
                {
                    string[] word = str.Split(new char[] {'='}, 2);
                    if (str.IndexOf("{") >= 0)
                    {
                        // Only one level is counted per line, however many braces it holds. An
                        // opening line is handled at the depth it opens; a closing line is handled
                        // before the decrement below, so `["Server"] = {` and its `},` land in the
                        // same case.
                        bracketMerker++;
                    }

                    // Depth 1 is the profile table, 2 a server, 3 a character, 4 a section such as
                    // Talents, and 5 or more the entries below it.
                    switch (bracketMerker)
                    {
                        case 1:
                            break;
                        case 2:
                            // In every case, "{" after "=" starts an element and a line with "}"
                            // but no "=" closes one. Any other line with "=" is written as a
                            // name/value pair; a line without one, such as a blank line, is skipped.
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                xb.startXmlElement("Server");
                                xb.writeXmlAttribute("name", cutContent(word[0].Trim(), 1));
                            }
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }
                            break;
                        case 3:
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                xb.startXmlElement("Character");
                                xb.writeXmlAttribute("name", cutContent(word[0].Trim(), 1));
                            }
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }
                            else if (word.Length > 1)
                            {
                                xb.writeXmlValue(cutBlanks(cutContent(word[0].Trim(), 0)), cutContent(word[1].Trim(), 1));
                            }
                            break;
                        case 4:
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                actualWord = cutContent(word[0].Trim(), 0);
                                // Each new section at depth 4 sets one flag and clears the other.
                                // A section that is neither Talents nor Professions clears both,
                                // so deeper levels fall back to generic names.
                                if (actualWord.Equals("Talents"))
                                {
                                    hasTalents = true;
                                }
                                else if (actualWord.Equals("Professions"))
                                {
                                    hasProfessions = true;
                                }
                                if (!actualWord.Equals("Talents"))
                                {
                                    hasTalents = false;
                                }
                                if (!actualWord.Equals("Professions"))
                                {
                                    hasProfessions = false;
                                }


                                // Element zusammenbasteln und herausschreiben
                                xb.startXmlElement(cutBlanks(actualWord));
                            }
                                // wenn Klammer geschossen wird, dann schließe das Element
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }
                                // normalen Wert herausschreiben, abfangen einer falschen Verschachtelung
                            else if (word.Length > 1)
                            {
                                xb.writeXmlValue(cutBlanks(cutContent(word[0].Trim(), 0)), cutContent(word[1].Trim(), 1));
                            }
                            break;
                        case 5:
                            // ersten String finden und speichern
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                firstWord = word[0].Trim();
                                // Inside Professions, depth 5 becomes Profession, 6 SubProfession
                                // and 7 Skill. Inside Talents, 5 becomes Talent and 6 Skill. Other
                                // tables are named by tryTrimNumberElements.
                                if (hasProfessions == true)
                                {
                                    xb.startXmlElement("Profession");
                                    xb.writeXmlAttribute("name", cutContent(firstWord, 1));
                                }
                                else if (hasTalents == true)
                                {
                                    xb.startXmlElement("Talent");
                                    xb.writeXmlAttribute("name", cutContent(firstWord, 1));
                                }
                                else
                                {
                                    tryTrimNumberElements(firstWord, xb);
                                }                               
                            }
                                // wenn Klammer geschlossen wird, dann schließe das Element
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }
                                // normalen Wert herausschreiben, abfangen einer falschen Verschachtelung
                            else if (word.Length > 1)
                            {
                                trimBlankElements(word[0], word[1], xb);
                            }
                            break;
                        case 6:
                            // ersten String finden und speichern
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                string nextString = word[0].Trim();
                                // Element zusammenbasteln und herausschreiben
                                if (hasProfessions == true)
                                {
                                    xb.startXmlElement("SubProfession");
                                    xb.writeXmlAttribute("name", cutContent(nextString, 1));
                                }
                                else if (hasTalents == true)
                                {
                                    xb.startXmlElement("Skill");
                                    xb.writeXmlAttribute("name", cutContent(nextString, 1));
                                }
                                else
                                {
                                    tryTrimNumberElements(nextString, xb);
                                }                                
                            }
                                // wenn Klammer geschlossen wird, dann schließe das Element
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }
                                // normalen Wert herausschreiben, abfangen einer falschen Verschachtelung
                            else if (word.Length > 1)
                            {
                                 trimBlankElements(word[0], word[1], xb);
                            }
                            break;
                        case 7:
                            // ersten String finden und speichern
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                string nextString = word[0].Trim();
                                // Element zusammenbasteln und herausschreiben
                                if (hasProfessions == true)
                                {
                                    xb.startXmlElement("Skill");
                                    xb.writeXmlAttribute("name", cutContent(nextString, 1));
                                }
                                else
                                {
                                    tryTrimNumberElements(nextString, xb);
                                }                               
                            }
                                // wenn Klammer geschlossen wird, dann schließe das Element
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }
                                // normalen Wert herausschreiben, abfangen einer falschen Verschachtelung
                            else if (word.Length > 1)
                            {
                                trimBlankElements(word[0], word[1], xb);
                            }
                            break;
                        default:
                            // ersten String finden und speichern
                            if (word.Length > 1 && word[1].IndexOf("{") >= 0 && !(str.Equals("")))
                            {
                                string nextString = word[0].Trim();
                                // Element zusammenbasteln und herausschreiben
                                tryTrimNumberElements(nextString, xb);
                            }

                            // wenn Klammer geschlossen wird, dann schließe das Element
                            else if (word.Length <= 1 && word[0].IndexOf("}") >= 0 && !(str.Equals("")))
                            {
                                xb.closeXmlElement();
                            }

                            // normalen Wert herausschreiben, abfangen einer falschen Verschachtelung
                            else if (word.Length > 1)
                            {
                                trimBlankElements(word[0], word[1], xb);
                            }
                            break;
                    }
                    if (str.IndexOf("}") >= 0)
                    {
                        // Decremented after the switch so the closing line is still handled at its
                        // own depth.
                        bracketMerker--;
                    }
                }

                // wenn die Hauptebene erreicht wird, wird gefunden wieder auf false gesetzt.
                if (bracketMerker == 0)
                {
                    // Back at depth 0 the profile block has ended. A later line containing
                    // "myprofile" starts a new one.
                    gefunden = false;
                }
			}
			}
			
			// XML-Dokument abschließen
			xb.setXmlEnd();
			
			return true;
		}
	}
}
