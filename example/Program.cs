// The using program's part: it opens the sign-in window, which tells it through LicenseHost whether it may be used.
using System;
using System.Windows.Forms;
using JalleRex;

namespace Example
{
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(new JalleRexForm());
		}
	}
}
