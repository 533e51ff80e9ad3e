namespace IO
{
	/// <summary>
	/// 型サイズに関する定数クラス
	/// </summary>
	public static class TypeSize
	{
		/// <summary>バイト型のバイトサイズ</summary>
		public static int BYTE_SIZE { get { return 1; } }

		/// <summary>文字型のバイトサイズ</summary>
		public static int CHAR_SIZE { get { return 2; } }

		/// <summary>短整数型のバイトサイズ</summary>
		public static int SHORT_SIZE { get { return 2; } }

		/// <summary>整数型のバイトサイズ</summary>
		public static int INT_SIZE { get { return 4; } }

		/// <summary>長整数型のバイトサイズ</summary>
		public static int LONG_SIZE { get { return 8; } }

		/// <summary>浮動小数点型のバイトサイズ</summary>
		public static int FLOAT_SIZE { get { return 4; } }

		/// <summary>倍精度浮動小数点型のバイトサイズ</summary>
		public static int DOUBLE_SIZE { get { return 8; } }
	}
}
