/*
 * Static network and file helpers sharing the server addresses, the local file list and one
 * WebClient. getHtml reads the version list synchronously, getFileAsync and cancelGetFileAsync
 * start and stop the update download through the shared client, and unZip unpacks the downloaded
 * archive and deletes it. Paths are relative to the working directory.
 */
using System;
using System.Text;
using System.Net;

using System.IO;
using System.IO.Compression;

using System.Windows;

using Ionic.Zip;


namespace ace_starter
{
	internal class Util
	{
		// サーバーの ace フォルダへのパス
		public static string	cServerFilePath		= "https://downloads.example/download/ace/moti_ace_";
		public static string	cServerFileVersion	= "https://downloads.example/download/ace/version";

		// 既存のファイルのリスト
		public static string[]	cFileLists = { ".\\moti_ace\\readme.html", ".\\moti_ace\\Game.rgss3a" };

		// ダウンロード用クライアント
		public static WebClient	cDownloadClient		= new WebClient();


		/// <summary>
		/// WEB サーバーにアクセスし、HTML を取得する
		/// </summary>
		/// <param name="url">アドレス</param>
		public	static string	getHtml( string url )
		{
			// Any failure from GetResponse onward shows a message and exits the process, so
			// callers only ever receive the response body decoded as UTF-8.
			WebRequest req	= WebRequest.Create( url );
			string	resStr = "";

			try
			{
				WebResponse res   = req.GetResponse();
				Stream resStream = res.GetResponseStream();
				StreamReader sr = new StreamReader( resStream, Encoding.GetEncoding("UTF-8") );
				resStr = sr.ReadToEnd();
				sr.Close();
				resStream.Close();
			}
			catch
			{
				MessageBox.Show( "サーバーに接続できません。", "!(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Hand );
				Environment.Exit( 0 );
			}

			return resStr;
		}

		/// <summary>
		/// WEB 上のファイルを取得する
		/// </summary>
		/// <param name="url">取得したいファイルのアドレス</param>
		/// <param name="filePath">保存先</param>
		public	static void getFile( string url, string filePath )
		{
			// A download already in progress on the shared client makes this call return without
			// doing anything.
			if ( cDownloadClient.IsBusy == true )
			{
				return;
			}

			string fullPath = new Uri( filePath, UriKind.Relative ).ToString();

			try
			{
				cDownloadClient.DownloadFile( url, fullPath );
			}
			catch ( System.Net.WebException e )
			{
				Console.WriteLine( "ファイルの取得に失敗しました" );
				Console.WriteLine( e.ToString() );
			}

			cDownloadClient.Dispose();
		}

		/// <summary>
		/// WEB 上のファイルを取得し進捗を表す（非同期）
		/// </summary>
		/// <param name="url">取得したいファイルのアドレス</param>
		/// <param name="filePath">保存先</param>
		public	static void getFileAsync( string url, string filePath, Action<object, System.ComponentModel.AsyncCompletedEventArgs> complete, Action<object, DownloadProgressChangedEventArgs> progress )
		{
			// Returns silently while a download runs, so the caller's handlers are not attached
			// and will not be called.
			if ( cDownloadClient.IsBusy == true )
			{
				return;
			}

			string fullPath = new Uri( filePath, UriKind.Relative ).ToString();

			// 前の呼び出しで登録したハンドラが残らないよう、新しいクライアントを使う
			cDownloadClient = new WebClient();
			// complete.Invoke and progress.Invoke adapt the Action delegates to the WebClient
			// event handler types.
			cDownloadClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler( complete.Invoke );
			cDownloadClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler( progress.Invoke );

			Console.WriteLine( url + " からダウンロードを行います。" );
			Console.WriteLine( fullPath + "\u3000へ保存します。" );

			try
			{
				// Only errors raised while starting are caught here; failures during the transfer
				// arrive later in the completion handler's Error.
				cDownloadClient.DownloadFileAsync( new Uri(url), fullPath );
			}
			catch ( System.Net.WebException e )
			{
				Console.WriteLine( "ファイルの取得に失敗しました" );
				Console.WriteLine( e.ToString() );
			}
		}

		/// <summary>
		/// 進行中の通信を中断させる
		/// </summary>
		public	static void	cancelGetFileAsync()
		{
			// Applies to whichever client the last getFileAsync created; its completion handler
			// then reports Cancelled.
			cDownloadClient.CancelAsync();
		}

		/// <summary>
		/// 指定したファイルを削除する
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		public	static void fileDelete( string filePath )
		{
			string fullPath = new Uri( filePath, UriKind.Relative ).ToString();	
			File.Delete( fullPath );
			Console.WriteLine( "ファイルを削除しました" );
		}

		/// <summary>
		/// 指定されたファイルを解凍して、ファイルと同じフォルダに書き出す
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		/// <returns></returns>
		public	static bool	unZip( string filePath )
		{
			string fullPath = new Uri( filePath, UriKind.Relative ).ToString();
			// For ".\ace_updater" this gives ".", so the archive is unpacked into the working
			// directory, overwriting existing files silently.
			string exPath	= Path.GetDirectoryName( fullPath );
			bool result = false;

			Console.WriteLine( "Zipファイル:" + fullPath );
			Console.WriteLine( "Zipフォルダ:" + exPath );

			try
			{
				if ( File.Exists( fullPath ) == true )
				{
					Console.WriteLine( "ファイルの存在を確認しました" );
					// Entry names in the archive are decoded as Shift_JIS.
					var options = new ReadOptions { Encoding = Encoding.GetEncoding("shift_jis") };

					using ( ZipFile zip = ZipFile.Read( fullPath, options ) )
					{
						Console.WriteLine( "ファイルを解凍します…" );
						zip.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
						zip.ExtractAll( exPath );
						Console.WriteLine( "ファイルの展開が終了しました" );
					}

					Console.WriteLine( "書庫ファイルを削除します" );
					// The archive is removed after success and after a ZipException; other
					// exceptions propagate with the file left in place.
					fileDelete( filePath );
					result = true;
				}
				else
				{
					MessageBox.Show( "ファイル取得が行えていません。", "!(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Hand );
					// A missing archive returns here with its own message, skipping the final
					// result messages.
					return false;
				}
			}
			catch ( ZipException )
			{
				Console.WriteLine( "書庫ファイルの展開に失敗しました、書庫ファイルを削除します" );
				fileDelete( filePath );
				result = false;
			}

			if ( result == true )
			{
				MessageBox.Show( "ファイルのアップデートが完了しました。", "(｀・ω・´)", MessageBoxButton.OK, MessageBoxImage.Asterisk );
				return true;
			}
			else
			{
				MessageBox.Show( "書庫ファイルの展開に失敗しました。", "!(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Hand );
				return false;
			}
		}
	}
}
