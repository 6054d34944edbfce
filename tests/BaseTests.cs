using System.IO;
using System.IO.Ports;
using BradaTia.Instrument;
using BradaTia.Instrument.Ware;
using BradaTia.Profile;
using BradaTia.Protocols.Cppi;
using BradaTia.Windows.Forms;
using Xunit;

public class ProfileTests
{
	static string NewFile(string name)
	{
		string path = string.Format(@"{0}\Profile\{1}", ApplicationEx.StartupPath, name);
		File.Delete(path.Replace('\\', '/'));
		return path;
	}

	public class Settings : iProfile
	{
		public Settings(string file) : base(file) { }
		[iProfileBinding] public int Digits { get; set; } = 5;
		[iProfileBinding] public Parity Parity { get; set; } = Parity.Odd;
		[iProfileBinding] public string Name { get; set; }
		public int NotBound { get; set; } = 7;
	}

	[Fact]
	public void ValuesAreWrittenReadBackAndDefaultsAreStored()
	{
		var profile = new iProfile(NewFile("test.config"));
		Assert.Equal("", profile.GetValue("General", "Unit"));
		Assert.Equal("kPa", profile.GetValue("General", "Unit", "kPa"));
		Assert.True(profile.SetValue("Pressure", "Digits", 6));
		Assert.True(profile.SetValue("General", "Unit", "bar"));

		var again = new iProfile(profile.FileName);
		Assert.Equal("bar", again.GetValue("General", "Unit", "kPa"));
		Assert.Equal("6", again.GetValue("Pressure", "Digits"));
		Assert.Equal(new[] { "General", "Pressure" }, again.GetSections());
		Assert.False(again.SetValue("Two words", "x", 1));
	}

	[Fact]
	public void BoundPropertiesAreSavedUnderTheClassNameAndLoaded()
	{
		var saved = new Settings(NewFile("binding.config")) { Digits = 8, Parity = Parity.Even, NotBound = 1 };
		saved.Save();
		var loaded = new Settings(saved.FileName);
		loaded.Load();
		Assert.Equal(8, loaded.Digits);
		Assert.Equal(Parity.Even, loaded.Parity);
		Assert.Equal(7, loaded.NotBound);
		// A string that was never set is saved and loaded as empty.
		Assert.Equal("", loaded.Name);
		Assert.Equal("", loaded.GetValue("Settings", "NotBound"));
	}

	[Fact]
	public void FeaturesComeFromHostConfig()
	{
		string file = NewFile("host.config");
		new iProfile(file).SetValue("Features", "PROFIBUS", "false");
		// Features is read once a process; the host tests may have read it, so it is read again.
		typeof(Features).GetField("_entity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, System.Activator.CreateInstance(typeof(Features), true));
		Assert.False(Features.Entity.PROFIBUS);
		Assert.True(Features.Entity.WLAN);
		Features.Entity.PROFIBUS = true;
		Assert.Equal("True", new iProfile(file).GetValue("Features", "PROFIBUS"));
	}
}

public class CppiTests
{
	[Fact]
	public void ATelegramIsParsedBackAsADatagram()
	{
		byte[] frame = new CTelegram(0x12, 0x0345, new byte[] { 1, 2, 3 }).Telegram;
		var datagram = new CDatagram(frame);
		Assert.Equal(CResponse.OK, datagram.Response);
		Assert.Equal(0x12, datagram.Address);
		Assert.Equal(2, datagram.Control);
		Assert.Equal(0x0345, datagram.Code);
		Assert.Equal(new byte[] { 1, 2, 3 }, datagram.Block);
	}

	[Fact]
	public void BadFramesAndDeviceErrorsAreTold()
	{
		byte[] frame = new CTelegram(1, 0x0010, new byte[] { 9, 9 }).Telegram;
		frame[10]++;
		Assert.Equal(CResponse.CRCError, new CDatagram(frame).Response);
		Assert.Equal(CResponse.InvalidTelegram, new CDatagram(new byte[] { 0xAA, 0xBB }).Response);

		var error = new CDatagram(new CTelegram(1, 0x8010, new byte[] { 0x01, 0x02 }).Telegram);
		Assert.Equal(CResponse.CError, error.Response);
		Assert.Equal(0x0010, error.Code);
		Assert.Equal(0x0102, error.ErrorCode);
	}
}

public class VersionTests
{
	[Fact]
	public void VersionsAreParsedAndCompared()
	{
		var v = new IVersion("build V1.2.10");
		Assert.Equal("build", v.Category);
		Assert.Equal(new[] { 1, 2, 10 }, v.Token);
		Assert.True(v > new IVersion("build V1.2.9"));
		Assert.True(new IVersion("build 1.1.20") < v);
		Assert.True(v == new IVersion("build 1.2.10"));
		Assert.False(v > new IVersion("other V0.0.1"));
		Assert.False(v < new IVersion("build V1.3"));
	}
}
