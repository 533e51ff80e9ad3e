namespace IO
{
	/// <summary>
	/// バイトストリームに関するユーティリティ.
	/// </summary>
	public static class BinaryStreamUtil
	{

		/// <summary>
		/// byte型配列を変換し、リトルエンディアンにする
		/// </summary>
		/// <param name="buffer">バイナリ配列</param>
		/// <param name="offset">開始位置</param>
		/// <param name="blockSize">読み込まれるブロックサイズ</param>
		/// <param name="arraySize">ブロック数</param>
		/// <returns>バイナリ配列</returns>
		public static byte[] ChangeByteOrder(byte[] buffer, int offset, int blockSize, int arraySize = 1)
		{
			// Reverses each block in place. Block i covers indexes offset+blockSize*i to
			// offset+blockSize*i+blockSize-1, so offset 0 with blockSize 4 and arraySize 2 reverses bytes 0..3 and
			// 4..7.
			for (int i = 0; i < arraySize; i++) {
				// j and k meet in the middle, so a blockSize of 0 or 1 leaves the buffer
				// unchanged.
				for (int j = offset + blockSize * i, k = offset + blockSize * i + blockSize - 1; j < k; j++, k--) {

					byte work = buffer[j];
					buffer[j] = buffer[k];
					buffer[k] = work;
				}
			}

			// Returns the same array it was given, which has been changed in place.
			return buffer;
		}
	}
}
