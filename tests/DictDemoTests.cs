/*
 * Drives the demo form's controls the way a user would, then checks the output box and list, with
 * one test calling DictClient directly. ShowForm sets the host and clicks to fetch databases
 * before any lookup, so a database can be picked from the filled list. Go then picks an action,
 * sets the input, clicks Go and returns the output text. OnNextWindow lets a test read a window
 * that would otherwise block the test, such as a message box or the main window, and then close
 * it.
 */
using System;
using System.Windows.Forms;
using Galmenia.Net.Dict;
using Xunit;

namespace DictDemo.Tests
{
	/// <summary>
	/// The program's jobs, through the form, against the local dictd.
	/// </summary>
	public class DictDemoTests
	{
		// Runs a step once the next window opens over the form, then closes that window.
		private static void OnNextWindow( Form form, Action<Form> step )
		{
			// This is the Windows Forms timer, whose ticks run on the UI thread's message loop, so
			// it fires while a modal box or Application.Run is pumping messages; it polls every
			// 200 ms.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// With a null form, any open window qualifies, such as the main window Main opens.
				foreach( Form open in Application.OpenForms )
					if( open != form )
					{
						// Stopping first keeps a later tick from acting on another window while
						// the step or the close is under way.
						timer.Stop();
						step( open );
						// Closing ends the modal loop or Application.Run, so the call that opened
						// the window returns to the test.
						open.Close();
						return;
					}
			};
			timer.Start();
		}

		private static DictDemoForm ShowForm( string database )
		{
			DictDemoForm form = new DictDemoForm();
			form.Show();
			form.Controls["txtHost"].Text = "localhost";
			( (Button)form.Controls["butGetDatabases"] ).PerformClick();
			// With null, no item is picked, leaving the list as the fetch left it.
			if( database != null )
				( (ListBox)form.Controls["listDatabases"] ).SelectedItem = database;
			return form;
		}

		private static string Go( DictDemoForm form, string action, string input )
		{
			( (ComboBox)form.Controls["cmbAction"] ).SelectedItem = action;
			form.Controls["txtInput"].Text = input;
			( (Button)form.Controls["butGo"] ).PerformClick();
			return form.Controls["txtOutput"].Text;
		}

		[Fact]
		public void MainOpensTheWindowWithDefinePicked()
		{
			string action = null;
			OnNextWindow( null, delegate( Form form ) { action = form.Controls["cmbAction"].Text; } );
			// Blocks in Application.Run until the timer's step closes the window.
			typeof( DictDemoForm ).Assembly.EntryPoint.Invoke( null, null );
			Assert.Equal( "define", action );
		}

		[Fact]
		public void GetDatabasesListsThemWithTheirDescriptions()
		{
			using( DictDemoForm form = ShowForm( null ) )
			{
				ListBox list = (ListBox)form.Controls["listDatabases"];
				Assert.True( list.Items.Contains( "jargon" ) && list.Items.Contains( "devil" ) );
				Assert.Contains( "devil: The Devil's Dictionary (1881-1906)", form.Controls["txtOutput"].Text );
				Assert.Contains( "jargon: The Jargon File", form.Controls["txtOutput"].Text );
			}
		}

		[Fact]
		public void DefineShowsTheDatabaseAndTheDefinition()
		{
			string output;
			using( DictDemoForm form = ShowForm( "devil" ) )
			{
				output = Go( form, "define", "cat" );
				// Typing into the box leaves no item picked; an action that names none looks the word up too.
				( (ComboBox)form.Controls["cmbAction"] ).SelectedIndex = -1;
				form.Controls["cmbAction"].Text = "look up";
				( (Button)form.Controls["butGo"] ).PerformClick();
				Assert.Equal( output, form.Controls["txtOutput"].Text );
			}
			Assert.StartsWith( "The Devil's Dictionary (1881-1906)\r\nCAT, n.  A soft, indestructible automaton", output );
			Assert.Contains( "to be\r\nkicked", output );
		}

		[Fact]
		public void MatchListsTheHeadwords()
		{
			string output;
			using( DictDemoForm form = ShowForm( "jargon" ) )
				output = Go( form, "match", "^hack" );
			Assert.Contains( "\r\nhack\r\n", output );
			Assert.Contains( "\r\nhacker ethic\r\n", output );
			Assert.DoesNotContain( "\"", output );
		}

		[Fact]
		public void NoResultIsSaid()
		{
			using( DictDemoForm form = ShowForm( "devil" ) )
			{
				Assert.Equal( "No definitions found.\r\n", Go( form, "define", "zzzqq" ) );
				Assert.Equal( "No matches found.\r\n", Go( form, "match", "zzzqq" ) );
			}
		}

		[Fact]
		public void AnEmptySearchStringIsAskedFor()
		{
			using( DictDemoForm form = ShowForm( "devil" ) )
			{
				string title = null;
				string databases = form.Controls["txtOutput"].Text;
				OnNextWindow( form, delegate( Form box ) { title = box.Text; } );
				// An empty search string leaves the output box showing the database list.
				Assert.Equal( databases, Go( form, "define", "" ) );
				Assert.Equal( "Missing search string", title );
			}
		}

		[Fact]
		public void AnUnknownDatabaseThrowsWithTheServersReply()
		{
			DictClient client = new DictClient( "localhost" );
			client.Connect();
			// Assert.Throws wants the exact type, so a DictNoResultException would fail here; the
			// message is the server's status line.
			Exception error = Assert.Throws<Exception>( delegate { client.Define( "nosuch", "cat" ); } );
			Assert.StartsWith( "550 invalid database", error.Message );
		}
	}
}
