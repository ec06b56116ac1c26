using System;
using System.Windows.Forms;

namespace luaParser
{
	/// <summary>
	/// Formular für die Charaktere.
	/// </summary>
	public class Charaktere : System.Windows.Forms.Form
	{
		public Charaktere()
		{
			this.Text = "Charaktere";
		}
	}
}
