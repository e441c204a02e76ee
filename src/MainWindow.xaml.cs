/*
 * Hosts the launcher window: the constructor shows a loading window, checks local files and the
 * server version, then wraps the named XAML controls in button objects. One click handler forwards
 * each click to the matching object.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ace_starter
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		private ArrayList		m_buttons;
		private LocalFiles		m_files;
		private Loading			m_loadingWindow;


		/// <summary>
		/// 各ボタンの有効化を切り替える
		/// </summary>
		/// <param name="s">有効化状態</param>
		public	void	setAllButtonEnableState( bool s )
		{
			foreach ( Button_Base button in m_buttons )
			{
				button.setEnable( s );
			}
		}


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public	MainWindow()
		{
			// ローディング
			m_loadingWindow = new Loading();
			m_loadingWindow.Show();

			// ボタン一覧とローカルファイルの用意
			m_buttons = new ArrayList();
			// Runs before InitializeComponent and blocks on the server request; it may end the
			// process with a message box while only the loading window is shown.
			m_files = new LocalFiles();

			// UI 一式読み込み
			InitializeComponent();

			// button の用意
			m_buttons.Add( new Button_Start	( (Button)this.FindName("button_start"), (TextBlock)this.FindName("textblock_start") ) );
			m_buttons.Add( new Button_Readme( (Button)this.FindName("button_readme"), (TextBlock)this.FindName("textblock_readme") ) );
			// The two casts that follow take the last list entry, so they must stay directly after
			// this Add.
			m_buttons.Add( new Button_Update( (Button)this.FindName("button_update"), (TextBlock)this.FindName("textblock_update"), (TextBlock)this.FindName("textblock_versionText"), (ProgressBar)this.FindName("progressbar_update") ) );
			( (Button_Update)m_buttons[m_buttons.Count - 1] ).setEnable		( m_files.getUpdateAvailable		);
			( (Button_Update)m_buttons[m_buttons.Count - 1] ).setVersion	( m_files.getCurrentVersion, m_files.getLatestVersion );
			m_buttons.Add( new Button_End	( (Button)this.FindName("button_end"), (TextBlock)this.FindName("textblock_end") ) );

			// 各ボタンにウィンドウを渡す
			foreach ( Button_Base button in m_buttons )
			{
				// Must run before any click, since the click handlers use the window reference.
				button.setParentWindow( this );
			}

			m_loadingWindow.Close();
		}


		/// <summary>
		/// ボタンがクリックされた
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_click(object sender, RoutedEventArgs e)
		{
			bool isEnabled = ( (Button)sender ).IsEnabled;
			string senderName = ( (Button)sender ).Name;

			foreach ( Button_Base button in m_buttons )
			{
				// Dispatches by comparing the control's Name with each wrapper's button name;
				// clicks on a disabled button are ignored.
				if ( isEnabled == true && senderName == button.getButtonName )
				{
					button.clicked();
				}
			}
		}


		/// <summary>
		/// リンクをクリックした
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void hyperlink_click(object sender, RoutedEventArgs e)
		{
			System.Diagnostics.Process.Start( ((Hyperlink)sender).NavigateUri.ToString() );
		}


	}
}
