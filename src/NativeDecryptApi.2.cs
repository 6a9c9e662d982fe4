/*
 * Declares entry points into the native DecryptApi.dll library. There is no managed logic here, so
 * every result comes from the native side. All declarations use CharSet.Unicode, so strings are
 * marshalled as UTF-16 wide strings and char parameters as 16-bit values. Methods that return text
 * take a caller-allocated StringBuilder plus a length, and the native code writes into that
 * buffer.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace KingAssist
{
	internal class NativeDecryptApi
	{
		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern bool EncryptAPI1(char cData);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern bool EncryptAPI2(char cData);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern bool EncryptAPI3(char cData);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern bool EncryptAPI4(string srcStr, bool bValue);

		/// <summary>
		/// outStr is filled by the native side; allocate the StringBuilder with a capacity of at
		/// least len characters before calling.
		/// </summary>
		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern void das8285166(string srcStr, [Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder outStr, int len);

		/// <summary>
		/// The managed byte array is passed with a start offset; keep index inside the array's
		/// bounds.
		/// </summary>
		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern int uty8285213(byte[] bb, int index);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern short yut8285259(byte[] bb, int index);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern byte qwe8285322(byte[] bb, int index);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern void iou8303980([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder outStr, int len);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern bool ter8304026(string srcStr, bool bValue);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern int weq8326272(int currStep, int remainSteps, int diceNum, int playerLevel, int total, int chipsNum);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern bool tyu8326334(int currStep, int remainSteps, int diceNum, int playerLevel, int total, int chipsNum);

		[DllImport("DecryptApi.dll", CharSet = CharSet.Unicode)]
		public static extern int das8326381(int currStep, int remainSteps, int diceNum, int playerLevel, int total, int chipsNum);
	}
}
