using System;
using System.Xml;
using System.Text;
using System.Windows.Forms;

namespace luaParser
{
	/// <summary>
	/// Diese Klasse ermöglicht das Erstellen der XML-Datei. 
	/// Unterstützt wird:
	/// Anfang und Ende der XML
	/// Öffnen, Schliessen von XML-Fragmenten
	/// Schreiben von XML-Attributen
	/// Schreiben von XML-Values
	/// </summary>
	public class XmlBuilder
	{
		private XmlTextWriter w;
		private string sDest = "";
			
		public XmlBuilder(string path)
		{
			sDest = path;
		}
		
		/// <summary>
		/// Beginnt die XML-Ausgabe
		/// </summary>
		public void setXmlStart(string stylesheet)
		{
			
			// The file is created or overwritten here, not in the constructor. Every other method
			// needs this call first.
			w = new XmlTextWriter(sDest, System.Text.Encoding.UTF8);
			w.Formatting = Formatting.Indented;
			// An empty stylesheet writes no processing instruction.
			if(!stylesheet.Equals("")){
				w.WriteProcessingInstruction("xml-stylesheet", "type=\"text/xsl\" href=\""+stylesheet+"\"");
			}
			w.WriteComment("deutscher WoW-Parser v" + ProgramInfo.VersionString + " by quareZa http://parser.example/index.php?c=6");
			w.WriteStartElement("Profile");
		}
		
		/// <summary>
		/// Schließt die XML-Ausgabe ab
		/// </summary>
		public void setXmlEnd()
		{
			// Written as the last child of Profile, using local time in the format of the current
			// culture.
			w.WriteElementString("LastUpdated", DateTime.Now.ToString());
			w.WriteEndElement();
			w.Flush();
			w.Close();
		}
		
		/// <summary>
		/// Startet ein XML-Element
		/// </summary>
		public void startXmlElement(string ele)
		{
			w.WriteStartElement(ele);
		}
		
		/// <summary>
		/// Schließt ein XML-Element
		/// </summary>
		public void closeXmlElement()
		{
			// Each call must match an earlier startXmlElement. With no element open, XmlTextWriter
			// throws.
			w.WriteEndElement();
		}
		
		/// <summary>
		/// Schreibt ein XML-Attribute
		/// </summary>
		public void writeXmlAttribute(string name, string attr)
		{
			w.WriteAttributeString(name, attr);
		}
		
		/// <summary>
		/// Schreibt ein XML-"Value"
		/// </summary>
		public void writeXmlValue(string name, string val)
		{
			// The writer escapes characters such as < and & in the value.
			w.WriteElementString(name, val);
		}
	}
}
