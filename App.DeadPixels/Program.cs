using System;
using System.Windows.Forms;
namespace App.DeadPixels
{
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.Run(new Entry());
		}
	}
}
