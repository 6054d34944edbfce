using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BradaTia.Pressure;
using BradaTia.Windows.Forms;
using Xunit;

static class Ui
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	// Private members of base classes too (a form derived from a first-commit form).
	static System.Collections.Generic.IEnumerable<Type> Types(object o)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType) yield return t;
	}

	public static T Get<T>(object o, string name) => (T)Types(o).Select(t => t.GetField(name, Any)).First(f => f != null).GetValue(o);
	public static object Call(object o, string name, params object[] args) => Types(o).SelectMany(t => t.GetMethods(Any)).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

	/// <summary>Runs act with the thread's culture set to name, e.g. "de-DE" with its decimal comma.</summary>
	public static void InCulture(string name, Action act)
	{
		var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
		try { act(); }
		finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
	}

	/// <summary>A touch at a point of the control: down, up and click, as the touch screen gives them.</summary>
	public static void Tap(Control c, System.Drawing.Point p)
	{
		var args = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
		Call(c, "OnMouseDown", args);
		Call(c, "OnMouseUp", args);
		Call(c, "OnClick", EventArgs.Empty);
	}

	/// <summary>Acts on the next form of type T that a modal ShowDialog opens.</summary>
	public static void Answer<T>(Action<T> act, Func<T, bool> ready = null) where T : Form
	{
		var timer = new Timer { Interval = 50 };
		timer.Tick += delegate
		{
			T form = Application.OpenForms.OfType<T>().LastOrDefault();
			if (form == null || !form.Visible || (ready != null && !ready(form))) return;
			timer.Dispose();
			act(form);
		};
		timer.Start();
	}
}

public class PressureUnitDialogTests
{
	internal static void TapUnit(ucPressureUnits units, string name)
	{
		int index = units.Items.FindIndex(u => u.Name == name);
		var r = (System.Drawing.Rectangle)Ui.Call(units, "UnitBounds", index);
		Ui.Tap(units, new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2));
	}

	[Fact]
	public void ChoosingAUnitReturnsItAndAUnitTooSmallIsRefused()
	{
		using (var box = new PressureUnitsBox(PressureUnits.kPa, 1000, 6))
		{
			box.Show();
			var units = Ui.Get<ucPressureUnits>(box, "ucPressureUnits1");
			TapUnit(units, "Pa");
			Assert.Equal(DialogResult.None, box.DialogResult);
			TapUnit(units, "bar");
			Assert.Equal(DialogResult.OK, box.DialogResult);
			Assert.Equal("bar", box.SelectedUnit.Name);
		}
	}

	[Fact]
	public void ACustomUnitIsSavedAndReadBack()
	{
		System.IO.File.Delete(ApplicationEx.StartupPath + "/Profile/Pressure.config");
		PressureUnits.LoadCustomPressureUnits();
		using (var box = new CustomPressureUnitsBox())
		{
			box.Show();
			Ui.Answer<IKeypadBox>(pad => { pad.PadText = "myunit"; pad.DialogResult = DialogResult.OK; });
			Ui.Call(box, "btnName_Click", Ui.Get<ucButton>(box, "btnName1"), EventArgs.Empty);
			Ui.Answer<INumericBox>(num => { num.Value = 2.5; num.DialogResult = DialogResult.OK; });
			Ui.Call(box, "btnFactor_Click", Ui.Get<ucButton>(box, "btnFactor1"), EventArgs.Empty);
			Ui.Call(box, "tlbCustomPressureUnits_OnDoneButtonClicked", null, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, box.DialogResult);
		}
		PressureUnits.LoadCustomPressureUnits();
		PressureUnit unit = PressureUnits.GetUnitByName("myunit");
		Assert.Equal(2.5, unit.Factor);
		Assert.Equal(2.5, PressureUnits.ConvertFromKPa(1, unit), 6);
	}
}

public class ControlTests
{
	static void Press(ucNumericPad pad, Keys key)
	{
		object button = Ui.Get<Array>(pad, "_buttons").Cast<object>().First(b => (Keys)b.GetType().GetProperty("Key").GetValue(b) == key);
		var r = (System.Drawing.RectangleF)button.GetType().GetProperty("ClientRectangle").GetValue(button);
		Ui.Tap(pad, new System.Drawing.Point((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2)));
	}

	[Fact]
	public void NumericPadKeysBuildTheValueAndTheBoxRefusesOneOutOfRange()
	{
		using (var box = new INumericBox { Lower = 0, Upper = 10 })
		{
			box.Show();
			var pad = Ui.Get<ucNumericPad>(box, "numPad");
			Press(pad, Keys.D1);
			Press(pad, Keys.D2);
			Assert.Equal("12", pad.Text);
			Press(pad, Keys.Return);
			Assert.Equal(DialogResult.None, box.DialogResult);
			Press(pad, Keys.Back);
			Press(pad, Keys.Decimal);
			Press(pad, Keys.D5);
			Press(pad, Keys.Return);
			Assert.Equal(DialogResult.OK, box.DialogResult);
			Assert.Equal(1.5, box.Value);
			// The decimal key types '.' whatever the culture.
			Ui.InCulture("de-DE", () => Assert.Equal(1.5, pad.Value));
		}
	}

	static void Press(ucKeypad pad, string text, Keys key = Keys.NoName)
	{
		KeyButton button = Ui.Get<KeyButton[]>(pad, "keys").First(b => b.Key == key && (key != Keys.NoName || b.Text == text));
		Ui.Tap(pad, new System.Drawing.Point((int)(button.ClientRectangle.X + button.ClientRectangle.Width / 2), (int)(button.ClientRectangle.Y + button.ClientRectangle.Height / 2)));
	}

	/// <summary>A tap in the text field at the place of character index (of the text's width, 5 px margin).</summary>
	static void TapText(ucKeypad pad, float index)
	{
		using (var g = pad.CreateGraphics())
		{
			float width = g.MeasureString(pad.Text, pad.Font).Width;
			Ui.Tap(pad, new System.Drawing.Point((int)(5 + width * index / pad.Text.Length), 20));
		}
	}

	[Fact]
	public void KeypadInsertsAtTheCaretAndTypesOnAfterTheTextIsShortened()
	{
		using (var box = new IKeypadBox())
		{
			box.Show();
			var pad = Ui.Get<ucKeypad>(box, "keypad");
			Press(pad, "a");
			Press(pad, "b");
			TapText(pad, 1.5f);
			Press(pad, "c");
			Assert.Equal("acb", box.PadText);
			Press(pad, "", Keys.Back);
			Assert.Equal("ab", box.PadText);
			// The caret near the end of a longer text, then the caller shortens the text.
			box.PadText = "abcd";
			TapText(pad, 3.5f);
			box.PadText = "x";
			Press(pad, "y");
			Assert.Equal("xy", box.PadText);
		}
	}

	[Fact]
	public void ALocalizableTextKeywordWinsOverTheDesignerText()
	{
		using (var form = new Form())
		{
			var label = new ucLabel { LocalizableTextKeyword = "Dalrafen_Apps_LeakTest_Start" };
			label.Text = "designer text";
			form.Controls.Add(label);
			form.Show();
			Assert.Equal(BradaTia.Resources.Manager.GetString("Dalrafen_Apps_LeakTest_Start"), label.Text);
			Assert.Equal("Start", label.Text);
		}
	}
}
