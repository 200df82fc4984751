namespace Ixrono.Argus.App.Core.Utils
{
    /// <summary>
    /// Set Value, read FingerPrint: the MD5 digest of Value as 32 lower-case hex digits. Each char
    /// of Value counts as one byte, as MD5ChangingEventArgs converts it.
    /// </summary>
    public class MD5
    {
        private string _value;

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    var digest = md5.ComputeHash(new MD5ChangingEventArgs(value).NewData);
                    FingerPrint = System.BitConverter.ToString(digest).Replace("-", "").ToLowerInvariant();
                }
            }
        }

        public string FingerPrint { get; private set; }
    }
}
