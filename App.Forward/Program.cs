/*
 * Runs the Entry form as the application's window in a multithreaded apartment.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
namespace App.Forward
{
	internal static class Program
	{
		[MTAThread]
		private static void Main()
		{
			Application.Run(new Entry());
		}
	}
}
