using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using App.DeadPixels;
using Xunit;

public class DeadPixelsTests
{
	static void Call(object o, string name, params object[] args) => Ui.Call(o, name, args);

	[Fact]
	public void EachTapShowsTheNextColourAndTheLastCloses()
	{
		var form = new DeadPixels();
		form.Show();
		var seen = new List<Color> { form.BackColor };
		for (int i = 0; i < 4; i++)
		{
			Call(form, "DeadPixels_MouseUp", form, null);
			seen.Add(form.BackColor);
		}
		Assert.Equal(new[] { Color.Red, Color.Lime, Color.Blue, Color.White, Color.Black }, seen);
		// A form shown without ShowDialog is disposed when it closes.
		Call(form, "DeadPixels_MouseUp", form, null);
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void BothAdvancedButtonsReboot()
	{
		File.Delete("coredll.log");
		using (var form = new Advanced())
		{
			Call(form, "btnStartup_Click", null, EventArgs.Empty);
			Call(form, "btnUnstartup_Click", null, EventArgs.Empty);
		}
		Assert.Equal(new[] { "KernelIoControl 0x101003C", "KernelIoControl 0x101003C" }, File.ReadAllLines("coredll.log"));
	}
}
