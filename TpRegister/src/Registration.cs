/*
 * Checks a license key against the name it was issued to by trying three key layouts in turn, each
 * decrypted with its own fixed hex seed through the nested Crypt stream cipher. A layout matches
 * when its decrypted text starts with the first two and last two characters of the licensed name.
 * The matching layout fills the license count, plus an expiry date or a version pattern where it
 * has one. Crypt keeps its register state between calls, so the calls must stay in this order. Any
 * exception, such as a malformed key or a name shorter than two characters, makes the result
 * false.
 */
namespace TpRegister
{
	using System;
	using System.Text;
	using System.Reflection;
	using System.Globalization;

	public class Registration
	{
		public static bool VerifyApplicationLicense(
			string licensedFor,
			string licenseKey,
			out int licenseCount,
			out DateTime validUntil,
			out string validForVersion
			)
		{
			// Defaults are set first so that every failing path, including a caught exception,
			// still leaves the outputs assigned; MaxValue stands for no expiry.
			licenseCount = 0;
			validUntil = DateTime.MaxValue;
			validForVersion = string.Empty;

			try
			{
				Crypt crypt = new Crypt();
				// For a name such as "Example Ltd" this gives "Extd".
				string preStampArrangement = licensedFor.Substring(0, 2) + licensedFor.Substring(licensedFor.Length - 2);
				// The inner call transforms the fixed seed with the built-in default key, and the
				// outer call uses that result as the key to decrypt the license key.
				string decrypted = crypt.BinaryTransform(
					crypt.BinaryTransform("", crypt.HexToBin("AAF0C0B0B58EDC48BBDF81F1A3E87E")),
					crypt.HexToBin(licenseKey));

				// Version for general release
				if (decrypted.StartsWith(preStampArrangement))
				{
					// In this layout the character at index 5 acts as a key that decrypts the hex
					// digits from index 7 onward into the decimal count; a count of zero fails.
					licenseCount = Int32.Parse(crypt.BinaryTransform(Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(new char[]{decrypted[5]})), crypt.HexToBin(decrypted.Substring(7))));

					return licenseCount != 0;
				}

				// Version for single release
				decrypted = crypt.BinaryTransform(
					crypt.BinaryTransform("", crypt.HexToBin("88A883E582AED44BBAA2B5F3AFEE")),
					crypt.HexToBin(licenseKey));

				if (decrypted.StartsWith(preStampArrangement))
				{
					// The character at index 4 must also close the text; the digits between the
					// last '°' and that final character count days from 1 January 2009, so "365"
					// gives 1 January 2010.
					if (!decrypted.EndsWith(decrypted[4].ToString()))
						return false;

					int licenseCountDelimiter = decrypted.LastIndexOf('°');

					licenseCount = Int32.Parse(crypt.BinaryTransform(Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(new char[]{decrypted[4]})), crypt.HexToBin(decrypted.Substring(5, licenseCountDelimiter - 5))));

					int expirationDays = Int32.Parse(decrypted.Substring(licenseCountDelimiter + 1, decrypted.Length - licenseCountDelimiter - 2));

					validUntil = (new DateTime(2009, 1, 1)).AddDays(expirationDays);

					return licenseCount != 0;
				}

				// Get current major\minor version number
				Version v = Assembly.GetEntryAssembly().GetName().Version;

				// Version 2.1 gives "2.1x"; only three characters are kept, so minor versions of
				// 10 or more are cut ("2.10" becomes "2.1x").
				string appVersion = (v.Major + "." + v.Minor).Substring(0, 3) + "x";

				// Version for limited release
				decrypted = crypt.BinaryTransform(
					crypt.BinaryTransform("", crypt.HexToBin("88A98BCC8789C964BA94AFEFA9B4")),
					crypt.HexToBin(licenseKey));

				if (decrypted.StartsWith(preStampArrangement))
				{
					if (!decrypted.EndsWith(decrypted[5].ToString()))
						return false;

					int licenseCountDelimiter = decrypted.LastIndexOf('°');

					licenseCount = Int32.Parse(crypt.BinaryTransform(Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(new char[]{decrypted[5]})), crypt.HexToBin(decrypted.Substring(6, licenseCountDelimiter - 6))));

					// The key writes the version with '/' for '.', so "2/1" becomes "2.1x", which
					// must equal appVersion.
					validForVersion = decrypted.Substring(licenseCountDelimiter + 1, decrypted.Length - licenseCountDelimiter - 2).Replace('/', '.') + "x";

					return ((licenseCount == 0) || (validForVersion != appVersion)) ? false : true;
				}
			}
			catch (Exception) {}

			return false;
		}

		/// <summary>
		/// XOR stream cipher: register A decides on each step whether B or C advances, and B xor C
		/// gives each keystream bit, so one transform both encrypts and decrypts.
		/// </summary>
		class Crypt //class for encyption and decryption of passwords
		{
			//initial valueses for LFSR chains
			private ulong m_LFSR_A = 324508639;
			private ulong m_LFSR_B = 610839776;
			private ulong m_LFSR_C = 4256789809;

			// masks for LFSR
			private const ulong m_Mask_A = 0x080000062;  //for 31 bit LSFR
			private const ulong m_Mask_B = 0x040000060;  //for 30 bit LSFR
			private const ulong m_Mask_C = 0x010000002;  //for 28 bit LSFR

			//variable for the key
			string m_csKey = "";

			private void SetKey(string csKey)
			{
				uint i;
				m_csKey = csKey;
				// An empty key falls back to a built-in key, so extKey is never empty and the
				// padding loop below ends.
				string extKey = m_csKey.Equals("")?"CÈ!Óô³\x0010'\tª\x0018V":m_csKey;

				//padding of input key to be 12 bytes lenght if shorter than 12 bytes
				i = 0;
				while (extKey.Length < 12)
				{
					extKey += extKey[(int)i];
					i++;
				}

				//divide key between 3 LFSRs
				i = 0;
				while (i < 4)
				{
					// Key characters are shifted into the existing register values without a
					// reset, so bits left from earlier calls stay above bit 31 and affect later
					// keystreams.
					m_LFSR_A = (m_LFSR_A <<= 8) | extKey[(int)i];
					m_LFSR_B = (m_LFSR_B <<= 8) | extKey[(int)(i + 4)];
					m_LFSR_C = (m_LFSR_C <<= 8) | extKey[(int)(i + 8)];
					i++;
				}
				if (0 == m_LFSR_A) {m_LFSR_A = 324508639;}
				if (0 == m_LFSR_B) {m_LFSR_B = 610839776;}
				if (0 == m_LFSR_C) {m_LFSR_C = 4256789809;}
			}

			const ulong m_Rot0_A = 0x07FFFFFFF; // MSB is 0
			const ulong m_Rot0_B = 0x03FFFFFFF; //
			const ulong m_Rot0_C = 0x0FFFFFFF;  //
			const ulong m_Rot1_A = 0x080000000; // MSB is 1
			const ulong m_Rot1_B = 0x0C0000000; //
			const ulong m_Rot1_C = 0x0F0000000; //
	
			char TransformChar(char cTarget)
			{
				char cByte = (char)0;
				uint i;

				ulong b_out = m_LFSR_B & 1;
				ulong c_out = m_LFSR_C & 1;

				for (i = 0; i < 8; i++)
				{
					if (1 == (m_LFSR_A & 1))
					{
						m_LFSR_A = (m_LFSR_A ^ m_Mask_A) >> 1 | m_Rot1_A; //slight tweak to improve randomness
						if (1 == (m_LFSR_B & 1))
						{
							m_LFSR_B = (m_LFSR_B ^ m_Mask_B) >> 1 | m_Rot1_B; //slight tweak to improve randomness
							b_out = 1;
						}
						else
						{
							m_LFSR_B = (m_LFSR_B >> 1) & m_Rot0_B;
							b_out = 0;
						}
					}
					else
					{
						m_LFSR_A = (m_LFSR_A >> 1) & m_Rot0_A;
						if (1 == (m_LFSR_C & 1))
						{
							m_LFSR_C = (m_LFSR_C ^ m_Mask_C) >> 1 | m_Rot1_C; //slight tweak to improve randomness
							c_out = 1;
						}
						else
						{
							m_LFSR_C = (m_LFSR_C >> 1) & m_Rot0_C;
							c_out = 0;
						}
					}
					cByte <<= 1;
					cByte |= (char)(b_out ^ c_out); //cByte is gamming byte
				}
				cTarget ^= cByte;                   //add (XOR) gamming byte to character
				// When the character equals the keystream byte, the XOR is undone, so the
				// character passes through unchanged rather than becoming zero.
				if (0 == cTarget) {cTarget ^= cByte;}

				return cTarget;
			}

			//binary transform for encryption
			public string BinaryTransform(string csKey, string csTarget)
			{
				SetKey(csKey);

				int len = csTarget.Length;
				string csResult = "";
				for (int i=0; i<len; i++)
				{
					char cTmpChar = csTarget[i];
					cTmpChar = TransformChar(cTmpChar);
					csResult += cTmpChar;
				}
				return csResult;
			}

			//function which turns HEX input into ASCII repre
			public string HexToBin(string csString)
			{
				string csResult = "";
				int len = csString.Length;
				for (int i=0; i<len; i+=2)
				{
					// Each pair of hex digits becomes one character from 0 to 255; an odd length
					// or a non-hex digit throws.
					char cTmp = (char)(byte.Parse(csString.Substring(i, 2), NumberStyles.AllowHexSpecifier));
					csResult += cTmp;
				}
				return csResult;
			}
		}
	}
}
