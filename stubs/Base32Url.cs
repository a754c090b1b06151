// Stand-in for the MhanoHarkness Base32Url library, which no package registry serves: only the
// members Collector calls, decoding RFC 4648 Base32 (A-Z, 2-7, any case, padding optional).
using System;
using System.Collections.Generic;

namespace MhanoHarkness {
    public class Base32Url {
        private const String Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public Base32Url(bool usePadding) {
        }

        public byte[] Decode(String input) {
            var bytes = new List<byte>();
            int buffer = 0, bits = 0;
            foreach (char c in input.TrimEnd('=').ToUpperInvariant()) {
                int value = Alphabet.IndexOf(c);
                if (value < 0) {
                    throw new ArgumentException("Not a Base32 character: " + c);
                }
                buffer = (buffer << 5) | value;
                bits += 5;
                if (bits >= 8) {
                    bits -= 8;
                    bytes.Add((byte)(buffer >> bits));
                    buffer &= (1 << bits) - 1;
                }
            }
            return bytes.ToArray();
        }
    }
}
