namespace CydaNia.Cryptography
{
    public class AesKey
    {
        public AesKey(byte[] key)
        {
            Key = key;
        }

        public byte[] Key { get; private set; }

        /// <summary>
        /// The key's size in bits.
        /// </summary>
        public int Size
        {
            get { return Key.Length * 8; }
        }
    }
}
