using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalleRex.Tests
{
	// Each test opens the window as the example does, in a fresh working folder, with the window's
	// state of this process (its static fields) set back to how a new program starts.
	public class JalleRexFormTests : IDisposable
	{
		private const string SavedSignIn = "C:\\TELRANIA";
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly TextWriter console = Console.Out;
		private readonly StringWriter output = new StringWriter();
		private JalleRexForm form;
		private int messageBoxes;

		public JalleRexFormTests()
		{
			Directory.CreateDirectory(folder);
			Directory.SetCurrentDirectory(folder);
			foreach (FieldInfo field in typeof(JalleRexForm).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			{
				if (field.IsLiteral)
					continue;
				if (field.FieldType == typeof(string))
					field.SetValue(null, "");
				else if (field.FieldType == typeof(bool))
					field.SetValue(null, false);
				else if (field.FieldType == typeof(DateTime))
					field.SetValue(null, DateTime.MinValue);
			}
			Console.SetOut(output);
		}

		public void Dispose()
		{
			Console.SetOut(console);
			if (form != null)
				form.Dispose();
			Directory.SetCurrentDirectory(Path.GetTempPath());
			Directory.Delete(folder, true);
		}

		private void Open()
		{
			form = new JalleRexForm();
		}

		private TextBox Username
		{
			get
			{
				return (TextBox)Field("username");
			}
		}

		private TextBox Password
		{
			get
			{
				return (TextBox)Field("password");
			}
		}

		private object Field(string name)
		{
			return typeof(JalleRexForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private void Switch()
		{
			((Button)Field("toggle")).PerformClick();
		}

		// Accepts the form; the message box that the sign-in shows is closed by a timer on its own loop.
		private void Accept()
		{
			using (Timer closer = new Timer())
			{
				closer.Interval = 100;
				closer.Tick += CloseMessageBox;
				closer.Start();
				form.AcceptButton.PerformClick();
			}
		}

		private void CloseMessageBox(object sender, EventArgs args)
		{
			foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
			{
				if (open != form)
				{
					messageBoxes++;
					open.Close();
				}
			}
		}

		[Fact]
		public void OpensInTheMemberIdFormOrWithTheSavedUsername()
		{
			Open();
			Assert.False(Username != null && Username.Visible);
			form.Dispose();
			File.WriteAllLines(SavedSignIn, new[] { "alice", "secret" });
			Open();
			Assert.True(Username.Visible);
			Assert.Equal("ALICE", Username.Text);
		}

		[Fact]
		public void SignsInWithAMemberId()
		{
			Open();
			LicenseHost.Current.SetAccess(1);
			Password.Text = "12345";
			Accept();
			Assert.Equal(1, messageBoxes);
			Assert.Equal(new[] { "BILL", "12345" }, File.ReadAllLines(SavedSignIn));
			Assert.Equal(0, LicenseHost.Current.Access);
		}

		[Fact]
		public void SignsInWithUsernameAndPassword()
		{
			Open();
			Switch();
			LicenseHost.Current.SetAccess(1);
			Username.Text = "alice";
			Password.Text = "secret";
			Accept();
			Assert.Equal(1, messageBoxes);
			Assert.Equal(new[] { "ALICE", "SECRET" }, File.ReadAllLines(SavedSignIn));
			Assert.Equal(0, LicenseHost.Current.Access);
		}

		[Fact]
		public void SwitchesBetweenTheTwoForms()
		{
			Open();
			Switch();
			Assert.True(Username.Visible);
			Switch();
			Assert.False(Username.Visible);
		}

		[Fact]
		public void CancellingOrClosingTakesAccessAway()
		{
			Open();
			LicenseHost.Current.SetAccess(1);
			form.CancelButton.PerformClick();
			Assert.Equal(0, LicenseHost.Current.Access);
			LicenseHost.Current.SetAccess(1);
			form.Close();
			Assert.Equal(0, LicenseHost.Current.Access);
		}

		[Fact]
		public void LogsTheFailedChecksOnlyWithTheLogFile()
		{
			File.WriteAllText("license.log", "");
			Open();
			Switch();
			Username.Text = "alice";
			Password.Text = "secret";
			Accept();
			Assert.Contains("ERROR 1:", output.ToString());
			Assert.Contains("ERROR 2:", output.ToString());
			Assert.DoesNotContain("SECRET", output.ToString().ToUpper());
			File.Delete("license.log");
			output.GetStringBuilder().Clear();
			Password.Text = "other";
			Accept();
			Assert.Equal("", output.ToString());
		}

		[Fact]
		public void RefusesAnEmptyMemberIdWithoutAskingAndSavesNoId()
		{
			File.WriteAllText("license.log", "");
			Open();
			LicenseHost.Current.SetAccess(1);
			Accept();
			Assert.Equal(1, messageBoxes);
			Assert.Equal(new[] { "BILL", "" }, File.ReadAllLines(SavedSignIn));
			Assert.Equal(0, LicenseHost.Current.Access);
			Assert.Equal("", output.ToString());
		}

		[Fact]
		public void ClearsTheMemberAccountNameTypedAsUsername()
		{
			File.WriteAllLines(SavedSignIn, new[] { "alice", "secret" });
			Open();
			Username.Text = "BILL";
			Switch();
			Switch();
			Assert.Equal("", Username.Text);
			Assert.Equal("", Password.Text);
		}
	}
}
