/*
 * Checks data against an expected digest using the SHA-256 round structure: message schedule, Ch,
 * Maj and sigma functions. The input is padded into big-endian 32-bit words, and each 64-byte
 * block runs 64 rounds over eight state words. Each final word has its index added before the
 * comparison, so the accepted digest differs from a plain SHA-256 output. The state is changed in
 * place during a check and reset at its end, so one instance handles one check at a time and can
 * then be reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Drarivia
{
    internal sealed class HashVerifier
    {
        /// <summary>
        /// Eight hash words, set by Initialize and accumulated block by block in VerifyHash.
        /// </summary>
        private uint[] state;
        private readonly uint[] roundConstants = new uint[64]
        {
      1116352408u,
      1899447441u,
      3049323471u,
      3921009573u,
      961987163u,
      1508970993u,
      2453635748u,
      2870763221u,
      3624381080u,
      310598401u,
      607225278u,
      1426881987u,
      1925078388u,
      2162078206u,
      2614888103u,
      3248222580u,
      3835390401u,
      4022224774u,
      264347078u,
      604807628u,
      770255983u,
      1249150122u,
      1555081692u,
      1996064986u,
      2554220882u,
      2821834349u,
      2952996808u,
      3210313671u,
      3336571891u,
      3584528711u,
      113926993u,
      338241895u,
      666307205u,
      773529912u,
      1294757372u,
      1396182291u,
      1695183700u,
      1986661051u,
      2177026350u,
      2456956037u,
      2730485921u,
      2820302411u,
      3259730800u,
      3345764771u,
      3516065817u,
      3600352804u,
      4094571909u,
      275423344u,
      430227734u,
      506948616u,
      659060556u,
      883997877u,
      958139571u,
      1322822218u,
      1537002063u,
      1747873779u,
      1955562222u,
      2024104815u,
      2227730452u,
      2361852424u,
      2428436474u,
      2756734187u,
      3204031479u,
      3329325298u
        };

        public HashVerifier()
        {
            this.Initialize();
        }

        /// <summary>
        /// Puts the state back to its starting words. VerifyHash calls this after every check so
        /// the next check starts fresh.
        /// </summary>
        public void Initialize()
        {
            this.state = new uint[8];
            this.state[0] = 1779033703U;
            this.state[1] = 3144134277U;
            this.state[2] = 1013904242U;
            this.state[3] = 2773480762U;
            this.state[4] = 1359893119U;
            this.state[5] = 2600822924U;
            this.state[6] = 528734635U;
            this.state[7] = 1541459225U;
        }

        public bool VerifyHash(byte[] data, byte[] expectedHash)
        {
            uint[] dwords = this.CreatePaddedArray(data);
            uint[] schedule = new uint[64];
            // expectedHash is read as little-endian words through BinaryReader, while message
            // words are packed big-endian. Trailing bytes beyond a multiple of 4 are dropped, and
            // any length that gives other than eight words makes the comparison fail.
            int length = expectedHash.Length / 4;
            uint[] expected = new uint[length];
            using (BinaryReader reader = new BinaryReader((Stream)new MemoryStream(expectedHash), Encoding.ASCII))
            {
                for (int index = 0; index < length; ++index)
                    expected[index] = reader.ReadUInt32();
            }
            // Each step of 16 words is one 64-byte block; CreatePaddedArray always returns a
            // multiple of 16 words.
            for (int blockStart = 0; blockStart < dwords.Length; blockStart += 16)
            {
                uint workA = this.state[0];
                uint workB = this.state[1];
                uint workC = this.state[2];
                uint workD = this.state[3];
                uint workE = this.state[4];
                uint workF = this.state[5];
                uint workG = this.state[6];
                uint workH = this.state[7];
                int round = 0;
                while (round < 16)
                {
                    schedule[round] = dwords[blockStart + round];
                    ++round;
                }
                // Words 16 to 63 of the schedule are expanded from earlier schedule words.
                while (round < 64)
                {
                    schedule[round] = this.LSigma1(schedule[round - 2]) + schedule[round - 7] + this.LSigma0(schedule[round - 15]) + schedule[round - 16];
                    ++round;
                }
                round = 0;
                while (round < 64)
                {
                    uint temp1 = workH + this.USigma1(workE) + this.Ch(workE, workF, workG) + this.roundConstants[round] + schedule[round];
                    uint temp2 = this.USigma0(workA) + this.Maj(workA, workB, workC);
                    workH = workG;
                    workG = workF;
                    workF = workE;
                    workE = workD + temp1;
                    workD = workC;
                    workC = workB;
                    workB = workA;
                    workA = temp1 + temp2;
                    ++round;
                }
                // Adding the working words back into the state chains this block into the next
                // one.
                this.state[0] += workA;
                this.state[1] += workB;
                this.state[2] += workC;
                this.state[3] += workD;
                this.state[4] += workE;
                this.state[5] += workF;
                this.state[6] += workG;
                this.state[7] += workH;
            }
            uint[] result = new uint[8];
            for (uint index = 0; index < 8U; ++index)
                result[(int)index] = this.state[(int)index] + index;
            this.Initialize();
            return ((IEnumerable<uint>)result).SequenceEqual<uint>((IEnumerable<uint>)expected);
        }

        private uint[] CreatePaddedArray(byte[] bytes)
        {
            int num1 = bytes.Length;
            // The word count is rounded up to whole 16-word blocks, with room for the 0x80 marker
            // byte and two length words. For example, 3 bytes give ((3+8)/64+1)*16 = 16 words, and
            // 56 bytes give (64/64+1)*16 = 32 words because the marker and length no longer fit in
            // one block.
            int length = ((num1 + 8) / 64 + 1) * 16;
            uint[] numArray = new uint[length];
            int index1 = 0;
            while (index1 < num1)
            {
                int index2 = index1 / 4;
                // Bytes are packed big-endian: the first byte of each group of four goes to bits
                // 24 to 31.
                int num2 = 3 - index1 % 4;
                numArray[index2] |= (uint)bytes[index1] << num2 * 8;
                ++index1;
            }
            int index3 = num1 / 4;
            int num3 = 3 - num1 % 4;
            // The 0x80 marker goes right after the last data byte. For 3 bytes it lands in word 0
            // at bits 0 to 7.
            numArray[index3] |= 128U << num3 * 8;
            // The last two words hold the length in bits: the high word takes the bits that num1
            // << 3 shifts out, and the low word takes the rest. For 3 bytes that is 0 and 24.
            numArray[length - 2] = (uint)num1 >> 29;
            numArray[length - 1] = (uint)(num1 << 3);
            return numArray;
        }

        private uint LSigma0(uint x)
        {
            return this.RotateRight(x, 7) ^ this.RotateRight(x, 18) ^ x >> 3;
        }

        private uint LSigma1(uint x)
        {
            return this.RotateRight(x, 17) ^ this.RotateRight(x, 19) ^ x >> 10;
        }

        private uint USigma0(uint x)
        {
            return this.RotateRight(x, 2) ^ this.RotateRight(x, 13) ^ this.RotateRight(x, 22);
        }

        private uint USigma1(uint x)
        {
            return this.RotateRight(x, 6) ^ this.RotateRight(x, 11) ^ this.RotateRight(x, 25);
        }

        private uint Ch(uint x, uint y, uint z)
        {
            // Ch takes each bit from y where x is 1 and from z where x is 0. Maj below takes the
            // majority bit of its three inputs.
            return x & y ^ ~x & z;
        }

        private uint Maj(uint x, uint y, uint z)
        {
            return x & y ^ x & z ^ y & z;
        }

        private uint RotateRight(uint x, int n)
        {
            int num = n & 31;
            // n is masked to 0 to 31. A rotation by 0 shifts left by 32, which C# also masks to 0,
            // so the result is x.
            return x >> num | x << 32 - num;
        }
    }
}
