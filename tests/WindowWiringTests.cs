/*
 * Reads MainWindow.xaml.cs, MainWindow.xaml and Settings.Designer.cs as text and checks their
 * wiring. Each setting read into a text box or check box must be written back from the same
 * control, every setting property must be covered, and the settings must be saved, with saving run
 * on Closing. Most text boxes must select their text on focus.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// The window's own wiring, read from its sources, since WPF cannot run here.
/// </summary>
public class WindowWiringTests
{
	static readonly XNamespace wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

	[Fact]
	public void EverySettingIsWrittenOnClosingFromTheBoxItIsReadInto()
	{
		var code = File.ReadAllText("window/MainWindow.xaml.cs");
		// Each match becomes setting<-control and the list is sorted, so reads and writes compare
		// without regard to order.
		var read = Regex.Matches(code, @"(\w+)\.(?:Text|IsChecked) = Properties\.Settings\.Default\.(\w+)")
			.Select(m => m.Groups[2].Value + "<-" + m.Groups[1].Value).OrderBy(s => s);
		// The optional Parse( prefix admits numeric settings parsed from a box's Text.
		var written = Regex.Matches(code, @"Properties\.Settings\.Default\.(\w+) = (?:Parse\()?(\w+)\.(?:Text|IsChecked)")
			.Select(m => m.Groups[1].Value + "<-" + m.Groups[2].Value).OrderBy(s => s);
		var settings = Regex.Matches(File.ReadAllText("window/Settings.Designer.cs"), @"public (?:string|double|bool) (\w+)")
			.Select(m => m.Groups[1].Value).OrderBy(s => s);

		Assert.Equal(read, written);
		// Every public string, double or bool property in Settings.Designer.cs must match the
		// written settings one for one.
		Assert.Equal(settings, written.Select(s => s.Split('<')[0]));
		Assert.Contains("Properties.Settings.Default.Save();", code);
		Assert.Equal("SaveSettings", (string)XDocument.Load("window/MainWindow.xaml").Root.Attribute("Closing"));
	}

	[Fact]
	public void StatAndPropertyBoxesSelectTheirTextOnFocus()
	{
		// The enemy's dodge chance is not the character's, and is not saved with it.
		var boxes = XDocument.Load("window/MainWindow.xaml").Descendants(wpf + "TextBox")
			.Where(b => (string)b.Attribute(XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml")) != "EnemyDodgeChance");

		// Thirty-two boxes besides EnemyDodgeChance; adding or removing a box means changing this
		// count.
		Assert.Equal(32, boxes.Count());
		Assert.All(boxes, b => Assert.Equal("SelectOnFocus", (string)b.Attribute("GotKeyboardFocus")));
	}
}
