/*
 * Works out the installed game version by comparing an MD5 of the local files with a version list
 * fetched from the server. The constructor does all of it at once: it exits if a listed file is
 * missing, parses the list into a hash-to-version table, hashes the files and looks the hash up.
 * The getters only mean something after construction.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Windows;

namespace ace_starter
{
	/// <summary>
	/// ローカルにあるファイルの検証を行う
	/// </summary>
	internal class LocalFiles
	{
		// バージョンファイル
		private	Hashtable	m_versionTable;
		// アップデート利用可能
		private	bool		m_updateAvailable;
		// 最新バージョン
		private	string		m_latestVersion = "";
		// 現在のバージョン
		private	string		m_currentVersion = "";
		// アップデート利用可能
		public bool getUpdateAvailable {
			get { return m_updateAvailable; }
		}
		// 現在のバージョン
		public string getCurrentVersion {
			get { return m_currentVersion; }
		}
		// 最新のバージョン
		public string getLatestVersion {
			get { return m_latestVersion; }
		}

		/// <summary>
		/// バージョンファイルを取得する
		/// </summary>
		/// <param name="table"></param>
		/// <returns></returns>
		private	bool	_getVersionFile( ref Hashtable table )
		{
			string ver = Util.getHtml( Util.cServerFileVersion );

			// 受け取ったデータは正当?
			if ( ver.EndsWith( "This is a version file." ) == false )
			{
				Console.WriteLine( "バージョンファイル取得失敗" );
				MessageBox.Show( "Versionファイルの取得に失敗しました", "Errorです(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Hand );
				table = null;
				return false;
			}

			Console.WriteLine( "バージョンファイルを取得しました" );
			Console.WriteLine( ver );

			// 受け取った Version （テキストデータ）を Hashtable にする
			StringReader sr = new StringReader( ver );
			table = new Hashtable();
			string textLine;

			// Each line before the end marker reads "version hash", e.g. "1.02 3fa9" stores
			// table["3fa9"] = "1.02"; the first line's version becomes the latest.
			while ( ( textLine = sr.ReadLine() ) != null )
			{
				if ( textLine == "This is a version file." ){break;}

				string[] lineSplit =  textLine.Split( ' ' );
				table[ lineSplit[1] ] = lineSplit[0];

				// 最新をひとつめの Version とする
				if ( m_latestVersion == "" )
				{
					m_latestVersion = lineSplit[0];
				}
			}

			sr.Close();
			return true;
		}

		/// <summary>
		/// ファイルがあるかを調べる
		/// </summary>
		/// <param name="lists"></param>
		/// <returns></returns>
		private	bool	_fileExists( string[] lists )
		{
			// Stops at the first missing file; an empty list counts as all present.
			foreach ( string fileName in lists )
			{
				string fullPath = new Uri( fileName, UriKind.Relative ).ToString();
				if ( File.Exists( fullPath ) == false )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// ファイルを結合して MD5 ハッシュ値を求める
		/// </summary>
		/// <param name="fileNames"></param>
		/// <returns></returns>
		private	string	_getHash( string[] fileNames )
		{
			byte[] hash = new byte[0];

			foreach (string fileName in fileNames)
			{
				string fullPath = new Uri( fileName, UriKind.Relative ).ToString();
				// Files are hashed as one concatenated byte stream in cFileLists order, so
				// reordering or extending that list changes every local hash and the server list
				// must match.
				hash = hash.Concat( File.ReadAllBytes( fullPath ) ).ToArray();
			}

			MD5 md5 = MD5.Create();
			hash = md5.ComputeHash( hash );
			StringBuilder sb = new StringBuilder();
			foreach ( byte b in hash )
			{
				// Each byte is written as lowercase hex without padding, so 0x0A gives "a"; server
				// hashes must use the same form to match.
				sb.Append( System.Convert.ToString( b,16 ) );
			}
			Console.WriteLine( "ローカルのハッシュ ： " + sb.ToString() );
			return sb.ToString();
		}


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LocalFiles()
		{
			// ファイルがあるかどうか
			if ( _fileExists( Util.cFileLists ) == false )
			{
				// Missing files end the launcher at once, before any network access.
				MessageBox.Show( "ファイルが存在しません", "Errorです(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Hand );
				Environment.Exit(0);
			}

			// バージョン情報
			if ( _getVersionFile( ref m_versionTable ) == false )
			{
				// On failure both version strings stay empty and the update flag stays false, so
				// no update is offered.
				return;
			}

			// 本体のハッシュを検出
			string localHash = _getHash( Util.cFileLists );

			// バージョンが存在するのか
			if ( m_versionTable.ContainsKey( localHash ) )
			{
				// 現在のバージョン取得
				m_currentVersion = (string)m_versionTable[ localHash ];
			}
			else
			{
				// 現在のバージョン取得
				m_currentVersion = "???";
			}

			// アップデート取得可能
			if ( m_latestVersion != m_currentVersion )
			{
				// An unknown local hash has become "???" above, so it also counts as an update
				// here.
				Console.WriteLine( "アップデート取得可能 " + m_currentVersion + " → " + m_latestVersion );
				m_updateAvailable = true;
			}
			else
			{
				Console.WriteLine( "最新バージョンです " + m_currentVersion );
				m_updateAvailable = false;
			}
		}
	}
}
