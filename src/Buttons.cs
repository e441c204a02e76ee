/*
 * Binds each launcher button and its caption TextBlock to an action. Button_Update runs the update
 * cycle: a first click starts an asynchronous zip download through Util, a second click cancels
 * it, and the completion handler either resets to the idle state or unpacks the archive and shows
 * the new version. The other buttons start the game, open the readme, or exit.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ace_starter
{
	internal class Button_Update : Button_Base
	{
		private TextBlock versionText;
		private	ProgressBar progressBar;
		private	string m_latestVersion;
		/// <summary>
		/// Set from the start of a download until its completion handler finishes; it decides
		/// whether a click starts or cancels, and makes stray completions return early.
		/// </summary>
		private	bool m_downloadNow;

		public	void	setVersion( string current, string latest )
		{
			versionText.Text = current;
			m_latestVersion = latest;
		}

		public Button_Update	(Button button, TextBlock textblock, TextBlock version, ProgressBar progress) : base(button, textblock) { versionText = version; progressBar = progress; }

		public override void	clicked()
		{
			base.clicked();

			if ( m_downloadNow == false )
			{
				Util.getFileAsync( Util.cServerFilePath + m_latestVersion + ".zip", ".\\ace_updater", _downloadFileCompleted, _downloadProgressChanged );
				// Disabling all buttons also disables this one and gives it the no-update text, so
				// it is re-enabled and retitled after that call, not before.
				m_window.setAllButtonEnableState( false );
				progressBar.Visibility = Visibility.Visible;
				m_button.IsEnabled = true;
				m_button.Content = "キャンセル";
				m_downloadNow = true;
				m_textblock.Text = "アップデート中・・・";
			}
			else
			{
				// The cancelled download still raises the completion handler with Cancelled set,
				// and that handler performs the reset.
				Util.cancelGetFileAsync();
			}
		}

		private void	_downloadProgressChanged( object sender, System.Net.DownloadProgressChangedEventArgs e )
		{
			Console.WriteLine( "{0}% {1} / {2}", e.ProgressPercentage, e.BytesReceived, e.TotalBytesToReceive );
			progressBar.Value = e.ProgressPercentage;
		}

		private void	_downloadFileCompleted( object sender, System.ComponentModel.AsyncCompletedEventArgs e )
		{
			if ( m_downloadNow == false )
			{
				return;
			}

			if ( e.Cancelled || e.Error != null )
			{
				if ( e.Error != null )
				{
					Console.WriteLine( "エラー:{0}", e.Error.Message );
				}

				Console.WriteLine( e.Cancelled ? "キャンセルされました。" : "ダウンロードに失敗しました。" );
				Util.fileDelete( ".\\ace_updater" );
				m_downloadNow = false;
				progressBar.Visibility = Visibility.Hidden;
				m_window.setAllButtonEnableState( true );
				m_button.Content = "アップデート";
				if ( e.Cancelled )
				{
					MessageBox.Show( "アップデートはキャンセルされました。", "！(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Asterisk );
				}
				else
				{
					MessageBox.Show( "ファイルの取得に失敗しました。\n" + e.Error.Message, "!(´・ω・｀)", MessageBoxButton.OK, MessageBoxImage.Hand );
				}
				return;
			}

			Console.WriteLine( "ダウンロードが完了しました。" );
			setEnable( false );
			m_button.Content = "アップデート";

			// Extracts into the folder holding .\ace_updater, which is the working directory; the
			// version label changes only if extraction succeeded.
			if ( Util.unZip( ".\\ace_updater" ) )
			{
				versionText.Text = m_latestVersion;
			}

			m_downloadNow = false;
			progressBar.Visibility = Visibility.Hidden;
			// Re-enabling all buttons also re-enables this one, so setEnable(false) must follow to
			// leave it disabled after an update attempt.
			m_window.setAllButtonEnableState( true );
			setEnable( false );
		}

		public override void setEnable( bool set )
		{
			base.setEnable( set );
			if ( set == true )
			{
				m_textblock.Text = "アップデートを行います";
			}
			else
			{
				m_textblock.Text = "アップデートはありません";
			}
		}
	}

	internal class Button_Start : Button_Base
	{
		public	Button_Start	(Button button, TextBlock textblock) : base (button, textblock)	{}

		public override void	clicked()
		{
			base.clicked();
			string filePath = new Uri( ".\\moti_ace\\Game.exe", UriKind.Relative ).ToString();
			// Starts Game.exe relative to the working directory, then the launcher ends.
			System.Diagnostics.Process.Start( filePath );
			Environment.Exit( 0 );
		}
	}

	internal class Button_Readme : Button_Base
	{
		public	Button_Readme	(Button button, TextBlock textblock) : base (button, textblock)	{}

		public override void	setEnable( bool set )
		{
			base.setEnable( set );
		}

		public override void	clicked()
		{
			base.clicked();
			setEnable( false );
			string filePath = new Uri( ".\\moti_ace\\readme.html", UriKind.Relative ).ToString();
			System.Diagnostics.Process.Start( filePath );
		}
	}

	internal class Button_End : Button_Base
	{
		public	Button_End		(Button button, TextBlock textblock) : base (button, textblock)	{}

		public override void	clicked()
		{
			base.clicked();
			Environment.Exit(0);
		}
	}
}
