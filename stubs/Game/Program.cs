// 代役: 本物のゲーム本体ではない。ランチャーのスタートで起動されたことを示すだけのプログラム
using System;

namespace Game
{
	internal class Program
	{
		/// <summary>
		/// 起動したことを一行表示し、Enter を待って終了する
		/// </summary>
		private static void Main()
		{
			Console.WriteLine( "ゲームの代役が起動しました（本物のゲームではありません）。Enter で終了します。" );
			Console.ReadLine();
		}
	}
}
