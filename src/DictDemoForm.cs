/*
 * Queries a dictionary server named in the host box through a Windows Forms window. Get Databases
 * connects, fills the list box and the output with the server's database names and descriptions,
 * then quits. Choosing a database enables Go. Go opens a fresh connection and runs either a define
 * or a regexp match of the search string against the chosen database, writing each result under
 * its database description. Every click makes its own DictClient and ends it with Quit.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using Galmenia.Net.Dict;

namespace DictDemo
{
	/// <summary>
	/// Demo form for querying a dictionary server.
	/// </summary>
	public class DictDemoForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private TextBox txtOutput;
		private Button butGo;
		private System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.Label labInput;
		private System.Windows.Forms.ComboBox cmbAction;
		private Galmenia.Net.Dict.DictClient client;
		private System.Windows.Forms.ListBox listDatabases;
		/// <summary>
		/// Holds the database names and descriptions from the last ShowDatabases call; Go reads it
		/// to title each result.
		/// </summary>
		private System.Collections.Specialized.StringDictionary databases;
		private System.Windows.Forms.Label labDatabases;
		private System.Windows.Forms.Label labServer;
		private System.Windows.Forms.TextBox txtHost;
		private System.Windows.Forms.Button butGetDatabases;

		public DictDemoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.butGo = new System.Windows.Forms.Button();
			this.txtInput = new System.Windows.Forms.TextBox();
			this.labInput = new System.Windows.Forms.Label();
			this.cmbAction = new System.Windows.Forms.ComboBox();
			this.listDatabases = new System.Windows.Forms.ListBox();
			this.labDatabases = new System.Windows.Forms.Label();
			this.labServer = new System.Windows.Forms.Label();
			this.txtHost = new System.Windows.Forms.TextBox();
			this.butGetDatabases = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtOutput
			// 
			this.txtOutput.Location = new System.Drawing.Point(8, 80);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtOutput.Size = new System.Drawing.Size(504, 416);
			this.txtOutput.TabIndex = 0;
			this.txtOutput.Text = "";
			// 
			// butGo
			// 
			this.butGo.Enabled = false;
			this.butGo.Location = new System.Drawing.Point(432, 40);
			this.butGo.Name = "butGo";
			this.butGo.TabIndex = 1;
			this.butGo.Text = "Go";
			this.butGo.Click += new System.EventHandler(this.butGo_Click);
			// 
			// txtInput
			// 
			this.txtInput.Location = new System.Drawing.Point(88, 40);
			this.txtInput.Name = "txtInput";
			this.txtInput.Size = new System.Drawing.Size(216, 20);
			this.txtInput.TabIndex = 2;
			this.txtInput.Text = "";
			// 
			// labInput
			// 
			this.labInput.Location = new System.Drawing.Point(8, 40);
			this.labInput.Name = "labInput";
			this.labInput.Size = new System.Drawing.Size(80, 23);
			this.labInput.TabIndex = 3;
			this.labInput.Text = "Search String:";
			// 
			// cmbAction
			// 
			this.cmbAction.Items.AddRange(new object[] {
														   "define",
														   "match"});
			this.cmbAction.Location = new System.Drawing.Point(312, 40);
			this.cmbAction.Name = "cmbAction";
			this.cmbAction.Size = new System.Drawing.Size(121, 21);
			this.cmbAction.TabIndex = 5;
			this.cmbAction.Text = "action";
			// 
			// listDatabases
			// 
			this.listDatabases.Location = new System.Drawing.Point(520, 80);
			this.listDatabases.Name = "listDatabases";
			this.listDatabases.Size = new System.Drawing.Size(120, 407);
			this.listDatabases.TabIndex = 6;
			this.listDatabases.SelectedIndexChanged += new System.EventHandler(this.listDatabases_SelectedIndexChanged);
			// 
			// labDatabases
			// 
			this.labDatabases.Location = new System.Drawing.Point(520, 56);
			this.labDatabases.Name = "labDatabases";
			this.labDatabases.Size = new System.Drawing.Size(100, 16);
			this.labDatabases.TabIndex = 7;
			this.labDatabases.Text = "Databases";
			// 
			// labServer
			// 
			this.labServer.Location = new System.Drawing.Point(8, 8);
			this.labServer.Name = "labServer";
			this.labServer.Size = new System.Drawing.Size(48, 23);
			this.labServer.TabIndex = 8;
			this.labServer.Text = "Server:";
			// 
			// txtHost
			// 
			this.txtHost.Location = new System.Drawing.Point(56, 8);
			this.txtHost.Name = "txtHost";
			this.txtHost.Size = new System.Drawing.Size(248, 20);
			this.txtHost.TabIndex = 9;
			this.txtHost.Text = "dict.org";
			// 
			// butGetDatabases
			// 
			this.butGetDatabases.Location = new System.Drawing.Point(312, 8);
			this.butGetDatabases.Name = "butGetDatabases";
			this.butGetDatabases.Size = new System.Drawing.Size(112, 23);
			this.butGetDatabases.TabIndex = 10;
			this.butGetDatabases.Text = "Get Databases";
			this.butGetDatabases.Click += new System.EventHandler(this.butGetDatabases_Click);
			// 
			// DictDemoForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(656, 502);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.butGetDatabases,
																		  this.txtHost,
																		  this.labServer,
																		  this.labDatabases,
																		  this.listDatabases,
																		  this.cmbAction,
																		  this.labInput,
																		  this.txtInput,
																		  this.butGo,
																		  this.txtOutput});
			this.Name = "DictDemoForm";
			this.Text = "DictDemoForm";
			this.Load += new System.EventHandler(this.DictDemoForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void butGetDatabases_Click(object sender, System.EventArgs e)
		{
			client = new DictClient( this.txtHost.Text );
			client.Connect();

			this.databases = this.client.ShowDatabases();

			string results = "Databases: " + databases.Count + "\r\n";

			foreach( string key in databases.Keys )
			{
				// Skips names already listed, so clicking Get Databases again adds no duplicate
				// entries.
				if( !this.listDatabases.Items.Contains( key ) )
					this.listDatabases.Items.Add( key );
				results += key + ": " + databases[key] + "\r\n";
			}

			results += "\r\n";

			this.txtOutput.Text = results;
			this.client.Quit();
		}

		private void butGo_Click(object sender, System.EventArgs e)
		{
			string results = "";

			if( this.txtInput.Text.Length < 1 )
			{
				MessageBox.Show( "You must enter a search string.", "Missing search string", MessageBoxButtons.OK,  MessageBoxIcon.Exclamation);
				this.txtInput.Focus();
				return;
			}

			this.client = new DictClient( this.txtHost.Text );
			this.client.Connect();
			
			System.Collections.Hashtable ht;

			// Any other action text, including text typed into the box, runs define.
			if("match" == this.cmbAction.Text)
			{
				try
				{
					ht = this.client.Match(listDatabases.SelectedItem.ToString(), "regexp", this.txtInput.Text);
				}
				catch(DictNoResultException)
				{
					// The no-result path writes its own message and quits here, because returning
					// skips the Quit at the end.
					this.txtOutput.Text = "No matches found.\r\n";
					this.client.Quit();
					return;
				}
			}
			else
			{
				try
				{
					ht = client.Define(listDatabases.SelectedItem.ToString(), this.txtInput.Text);
				}
				catch(DictNoResultException)
				{
					this.txtOutput.Text = "No definitions found.\r\n";
					this.client.Quit();
					return;
				}
			}

			// Each key is a database name and its value is an ArrayList of result strings; two
			// results under one key give two blocks, each headed by that database's description.
			foreach( string key in ht.Keys )
				foreach( string value in (System.Collections.ArrayList)ht[key] )
					results += this.databases[key] + "\r\n" + value + "\r\n\r\n";
			this.txtOutput.Text = results;
			this.client.Quit();
		}

		private void DictDemoForm_Load(object sender, System.EventArgs e)
		{
			// Preselects "define" as the action that Go runs.
			this.cmbAction.SelectedIndex = 0;
		}

		private void listDatabases_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Go stays disabled until a database is chosen, since both queries pass the selected
			// name.
			this.butGo.Enabled = true;
		}
	}
}
