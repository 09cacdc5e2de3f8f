using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Galmenia.Net.Dict
{
	/// <summary>
	/// Client for a dictionary server speaking the DICT protocol (RFC 2229) on TCP port 2628.
	/// </summary>
	public class DictClient
	{
		private string host;
		private TcpClient connection;
		private StreamReader reader;
		private StreamWriter writer;

		/// <summary>
		/// Keeps the host to query; nothing is sent before Connect.
		/// </summary>
		public DictClient( string host )
		{
			this.host = host;
		}

		/// <summary>
		/// Opens the connection and reads the server's banner.
		/// </summary>
		public void Connect()
		{
			this.connection = new TcpClient( this.host, 2628 );
			// UTF-8 without a byte-order mark, which the server would take as part of a command.
			Encoding utf8 = new UTF8Encoding( false );
			this.reader = new StreamReader( this.connection.GetStream(), utf8 );
			this.writer = new StreamWriter( this.connection.GetStream(), utf8 );
			this.writer.NewLine = "\r\n";
			this.writer.AutoFlush = true;
			this.Expect( "220" );
		}

		/// <summary>
		/// Lists the server's databases, name to description.
		/// </summary>
		public StringDictionary ShowDatabases()
		{
			StringDictionary databases = new StringDictionary();
			this.Send( "SHOW DB", "110" );
			foreach( string line in this.ReadText() )
			{
				string[] pair = Split( line );
				databases[pair[0]] = pair[1];
			}
			this.Expect( "250" );
			return databases;
		}

		/// <summary>
		/// Looks a word up in a database: database name to an ArrayList of definition texts.
		/// Throws DictNoResultException where there is none.
		/// </summary>
		public Hashtable Define( string database, string word )
		{
			Hashtable definitions = new Hashtable();
			this.Send( "DEFINE " + database + " \"" + word + "\"", "150" );
			string line;
			// Each definition opens with: 151 "word" database "description"
			while( ( line = this.Expect( "151", "250" ) ).StartsWith( "151" ) )
				Add( definitions, Split( line.Substring( line.IndexOf( '"', 5 ) + 2 ) )[0], string.Join( "\r\n", this.ReadText() ) );
			return definitions;
		}

		/// <summary>
		/// Finds the headwords of a database that match a word by a strategy: database name to
		/// an ArrayList of headwords. Throws DictNoResultException where there is none.
		/// </summary>
		public Hashtable Match( string database, string strategy, string word )
		{
			Hashtable matches = new Hashtable();
			this.Send( "MATCH " + database + " " + strategy + " \"" + word + "\"", "152" );
			foreach( string line in this.ReadText() )
			{
				string[] pair = Split( line );
				Add( matches, pair[0], pair[1] );
			}
			this.Expect( "250" );
			return matches;
		}

		/// <summary>
		/// Says goodbye to the server and closes the connection.
		/// </summary>
		public void Quit()
		{
			this.Send( "QUIT", "221" );
			this.connection.Close();
		}

		private void Send( string command, string status )
		{
			this.writer.WriteLine( command );
			this.Expect( status );
		}

		// Reads a status line and returns it when its code is one of those given.
		private string Expect( params string[] statuses )
		{
			string line = this.reader.ReadLine();
			string status = line.Substring( 0, 3 );
			if( status == "552" )
				throw new DictNoResultException();
			if( Array.IndexOf( statuses, status ) < 0 )
				throw new Exception( line );
			return line;
		}

		// Reads text lines up to the line holding only a dot, undoing dot-stuffing.
		private List<string> ReadText()
		{
			List<string> lines = new List<string>();
			for( string line = this.reader.ReadLine(); line != "."; line = this.reader.ReadLine() )
				lines.Add( line.StartsWith( ".." ) ? line.Substring( 1 ) : line );
			return lines;
		}

		// Splits a line of the form: name "text"
		private static string[] Split( string line )
		{
			int space = line.IndexOf( ' ' );
			return new string[] { line.Substring( 0, space ), line.Substring( space + 1 ).Trim( '"' ) };
		}

		private static void Add( Hashtable table, string key, string value )
		{
			if( !table.ContainsKey( key ) )
				table[key] = new ArrayList();
			( (ArrayList)table[key] ).Add( value );
		}
	}

	/// <summary>
	/// Thrown when the server finds no definition or match (status 552).
	/// </summary>
	public class DictNoResultException : Exception
	{
	}
}
