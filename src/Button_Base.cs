using System.Windows;
using System.Windows.Controls;

namespace ace_starter
{
	// ボタンを扱う基本クラス
	internal abstract class Button_Base
	{
		// ウィンドウ
		protected MainWindow m_window;

		// リンクしたボタン
		protected	Button		m_button;

		// リンクしたテキストブロック
		protected	TextBlock	m_textblock;

		/// <summary>
		/// ボタンの名前を返す
		/// </summary>
		public	string	getButtonName
		{
			// MainWindow picks the handler by comparing the sender's Name with this, so each
			// linked button needs its own distinct Name.
			get { return m_button.Name; }
		}

		/// <summary>
		/// メインウィンドウを参照する
		/// </summary>
		/// <param name="window"></param>
		public	void	setParentWindow( MainWindow window)
		{
			m_window = window;
		}

		/// <summary>
		/// ボタンの有効
		/// </summary>
		/// <param name="set"></param>
		public	virtual void setEnable( bool set )
		{
			m_button.IsEnabled = set;
		}

		/// <summary>
		/// m_window stays null until setParentWindow is called, and subclasses that use it in
		/// clicked() rely on that call coming first.
		/// </summary>
		public Button_Base(Button button, TextBlock textblock)
		{
			m_button = button;
			m_textblock = textblock;
		}

		/// <summary>
		/// ボタンを押した
		/// </summary>
		public virtual void	clicked()
		{}
	}
}
