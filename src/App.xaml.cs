using System.Windows;

namespace ace_starter
{
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class App : Application
	{
	}
}
