/*
 * Checks HashVerifier.VerifyHash against a digest that ExpectedFor builds independently with
 * SHA-256. One test covers data shorter than a block, data longer than a block, and a digest that
 * belongs to other data.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Drarivia;
using Xunit;

namespace LORRIRIA.Tests
{
    public class HashingTests
    {
        /// <summary>
        /// The verifier's digest is SHA-256 with each word raised by its index, read as little-endian words.
        /// </summary>
        private static byte[] ExpectedFor(byte[] data)
        {
            byte[] sha;
            using (var algorithm = SHA256.Create())
                sha = algorithm.ComputeHash(data);
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                for (int index = 0; index < 8; index++)
                {
                    // Reads word index from the SHA-256 bytes high byte first. BinaryWriter then
                    // writes it low byte first, plus its index; unchecked lets a sum past 2^32 - 1
                    // wrap.
                    uint word = (uint)(sha[index * 4] << 24 | sha[index * 4 + 1] << 16 | sha[index * 4 + 2] << 8 | sha[index * 4 + 3]);
                    writer.Write(unchecked(word + (uint)index));
                }
            }
            return stream.ToArray();
        }

        [Fact]
        public void HashVerifierAcceptsTheDigestOfItsDataAndRefusesAnother()
        {
            var verifier = new HashVerifier();
            byte[] abc = Encoding.ASCII.GetBytes("abc");
            // 130 bytes span more than two 64-byte SHA-256 blocks, so hashing over several blocks
            // is covered too.
            byte[] longer = Encoding.ASCII.GetBytes(new string('x', 130));

            Assert.True(verifier.VerifyHash(abc, ExpectedFor(abc)));
            Assert.True(verifier.VerifyHash(longer, ExpectedFor(longer)));
            // The digest of other data must be refused.
            Assert.False(verifier.VerifyHash(abc, ExpectedFor(longer)));
        }
    }
}
