using System.Windows;

namespace ace_starter
{
	/// <summary>
	/// Loading.xaml の相互作用ロジック
	/// </summary>
	public partial class Loading : Window
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public	Loading()
		{
			InitializeComponent();
		}
	}
}
