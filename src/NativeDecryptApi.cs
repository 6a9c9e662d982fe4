/*
 * Declares P/Invoke entry points into the native DecryptApi.dll. They fall into three groups:
 * encryption, decryption and a set of move calculations. Every declaration uses CharSet.Unicode,
 * so strings cross the boundary as UTF-16. None of the calls keeps any state on the managed side.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace KingAssist
{
    /// <summary>
    /// 加解密集成
    /// </summary>
    class NativeDecryptApi
    {
        #region 加密
        /// <summary>
        /// Each EncryptAPI1 to EncryptAPI3 call passes one UTF-16 character by value and returns
        /// the native bool, which is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("DecryptApi.dll", EntryPoint = "EncryptAPI1", CharSet = CharSet.Unicode)]
        public static extern bool EncryptAPI1(char cData);


        [DllImport("DecryptApi.dll", EntryPoint = "EncryptAPI2", CharSet = CharSet.Unicode)]
        public static extern bool EncryptAPI2(char cData);


        [DllImport("DecryptApi.dll", EntryPoint = "EncryptAPI3", CharSet = CharSet.Unicode)]
        public static extern bool EncryptAPI3(char cData);


        [DllImport("DecryptApi.dll", EntryPoint = "EncryptAPI4", CharSet = CharSet.Unicode)]
        public static extern bool EncryptAPI4(String srcStr, bool bValue);
        #endregion

        #region 解密
        /// <summary>
        /// The native side writes a wide string into outStr. The caller must create the
        /// StringBuilder with a capacity of at least len before the call, because the marshaller
        /// only hands over a buffer of the builder's capacity.
        /// </summary>
        [DllImport("DecryptApi.dll", EntryPoint = "dsa16244618", CharSet = CharSet.Unicode)]
        public static extern void DecryptToBuffer(String srcStr, [Out, MarshalAs(UnmanagedType.LPWStr)]  System.Text.StringBuilder outStr, int len);

        /// <summary>
        /// The byte array is pinned and passed as a pointer to its first element, and index is
        /// passed unchanged. This reader and the short and byte readers that follow take the same
        /// pair of arguments.
        /// </summary>
        [DllImport("DecryptApi.dll", EntryPoint = "iou16244664", CharSet = CharSet.Unicode)]
        public static extern int ReadIntFromBytes(byte[] bb, int index);

        
        [DllImport("DecryptApi.dll", EntryPoint = "pio16244711", CharSet = CharSet.Unicode)]
        public static extern short ReadShortFromBytes(byte[] bb, int index);


        [DllImport("DecryptApi.dll", EntryPoint = "weq16244758", CharSet = CharSet.Unicode)]
        public static extern byte ReadByteFromBytes(byte[] bb, int index);


        /// <summary>
        /// There is no input string here, only an output buffer. As with DecryptToBuffer, the
        /// StringBuilder's capacity must cover len characters.
        /// </summary>
        [DllImport("DecryptApi.dll", EntryPoint = "iou16263431", CharSet = CharSet.Unicode)]
        public static extern void ReadWideText([Out, MarshalAs(UnmanagedType.LPWStr)]  System.Text.StringBuilder outStr, int len);

        [DllImport("DecryptApi.dll", EntryPoint = "uio16263494", CharSet = CharSet.Unicode)]
        public static extern bool VerifyStringFlag(string srcStr, bool bValue);
        
        #endregion

        #region SL../..h计算

        /// <summary>
        /// ComputeMoveScore, IsMoveValid and ComputeMoveReward take the same six integers in the
        /// same order. A caller that swaps two of them gets no marshalling error, only a different
        /// result.
        /// </summary>
        [DllImport("DecryptApi.dll", EntryPoint = "iou16285771", CharSet = CharSet.Unicode)]
        public static extern int ComputeMoveScore(int currStep, int remainSteps, int diceNum, int playerLevel, int total, int chipsNum);


        [DllImport("DecryptApi.dll", EntryPoint = "tyu16285817", CharSet = CharSet.Unicode)]
        public static extern bool IsMoveValid(int currStep, int remainSteps, int diceNum, int playerLevel, int total, int chipsNum);


        [DllImport("DecryptApi.dll", EntryPoint = "oui16285864", CharSet = CharSet.Unicode)]
        public static extern int ComputeMoveReward(int currStep, int remainSteps, int diceNum, int playerLevel, int total, int chipsNum);
        #endregion
    }
}
