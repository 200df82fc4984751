/*
 * Gives a string fingerprint helper and two event-argument types that carry their own copy of byte
 * data, the changed one also holding a fingerprint string.
 */
namespace Ixrono.Argus.App.Core.Utils
{
    public static class Crypto
    {
        /// <summary>
        /// Sets Value on a new MD5 instance and returns its FingerPrint.
        /// </summary>
        public static string ConvertToMd5(string value)
        {
            return new MD5 {Value = value}.FingerPrint;
        }
    }
    
    public class MD5ChangingEventArgs : System.EventArgs
    {
        public readonly byte[] NewData;
        public MD5ChangingEventArgs(byte[] data)
        {
            // The copy keeps NewData unaffected by later writes to the caller's array.
            var d = new byte[data.Length]; 
            for (var i = 0; i < data.Length; i++)
                d[i] = data[i];
            NewData = d;
        }
        public MD5ChangingEventArgs(string data)
        {
            var d = new byte[data.Length];
            // Only the low byte of each char is kept, so the char U+0100 becomes 0.
            for (var i=0; i<data.Length; i++)
                d[i] = (byte)data[i];
            NewData = d;
        }
    }
    public class MD5ChangedEventArgs : System.EventArgs
    {
        public readonly byte[] NewData;
        public readonly string FingerPrint;
        public MD5ChangedEventArgs(byte[] data, string HashedValue)
        {
            var d = new byte[data.Length]; 
            for (var i = 0; i < data.Length; i++)
                d[i] = data[i];
            NewData = d;
            FingerPrint = HashedValue;
        }
        public MD5ChangedEventArgs(string data, string HashedValue)
        {
            var d = new byte[data.Length];
            for (var i=0; i<data.Length; i++)
                d[i] = (byte)data[i];
            NewData = d;
            FingerPrint = HashedValue;
        }
    }
}
