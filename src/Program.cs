using System;
using System.Windows.Forms;

namespace DictDemo
{
	/// <summary>
	/// The program's start.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Runs the demo form.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run( new DictDemoForm() );
		}
	}
}
