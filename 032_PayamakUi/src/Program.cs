using System;
using System.Runtime;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
 
namespace PayamakUi
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// This must run before the first window is created, or it throws.
			Application.SetCompatibleTextRenderingDefault(false);
           
            Application.Run(new FrmSmsMain(""));
            
		}
	}
}
