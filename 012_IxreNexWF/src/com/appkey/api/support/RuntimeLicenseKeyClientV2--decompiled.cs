/*
 * Sends an encrypted request to a native library and checks its reply. invoke masks the stream
 * with getCipherByte's keystream under a time-based nonce from getRandom64, passes bytes out
 * through f2 and gets a status from f0. It then reads the reply back through f1, unmasks it with a
 * key derived from the nonce, and checks an echoed value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace com.appkey.api.support
{
	internal sealed class CShellApiNatives
	{
		[DllImport("kernel32.dll")]
		public static extern void GetSystemTimeAsFileTime(out System.Runtime.InteropServices.ComTypes.FILETIME lpSystemTimeAsFileTime);

		[DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern int f0();

		[DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern int f1(int x);
		[DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern int f2(int x, int y);
	}
	public abstract class CShellApiBase
	{
		/// <summary>
		/// Returns f0's status if it exceeds the threshold, else a code chosen by the reply checks;
		/// any exception yields a fixed code.
		/// </summary>
		protected int invoke(CStream stream)
		{
			wzqraoatv.wybiolczu();
			try
			{
				// The current position ends the payload, so it becomes both the header length and
				// the masking bound.
				int pos = stream.Pos;
				long num = getRandom64() ^ 203006676005420L;
				stream.Pos = vsabessao.pinbhzjnx(-662823091);
				stream.writeInt(pos);
				stream.writeLong(num ^ 6752134672238089116L);
				for (int i = nmfwefmoy.jcuryqrdg(1869483403); i < pos; i = laaaeajva.djagtpnku(i, hndugjphd.qtecqtrso(13660315)))
				{
					// Byte i is XORed with the keystream byte at nonce + i, so equal bytes at
					// different positions mask differently.
					stream.Buf[i] ^= getCipherByte(num + i);
				}
				for (int j = rgevveyxo.nnodjwwnm(971234950); j < pos; j = ivtzkmykz.mbzgbwinq(j, tqgeethxt.qmoqubggu(-773507876)))
				{
					CShellApiNatives.f2(j, stream.Buf[j] & mgpbjmkqz.sbcmgpbyn(985642980));
				}
				int num2 = CShellApiNatives.f0();
				// Compared unsigned, so negative native results count as very large and are
				// returned as-is.
				if ((uint)num2 > (uint)zooulscnu.oxlrripkr(1436242998))
				{
					return num2;
				}
				stream.Pos = eadcctgxl.beseeeywc(709271397);
				for (int k = idpfxozoa.teazfctbz(2077938049); k < junpqpovm.chyicbmao(-594934845); k = tzebzdypv.gsouhrxnu(k, zooihptfx.jfavazaqv(-1682431638)))
				{
					stream.Buf[k] = (byte)CShellApiNatives.f1(k);
				}
				pos = stream.readInt();
				if (pos == ojdzsvdcz.aysxhdxrt(-364870843))
				{
					return kngnayqka.icaolijmn(1345040754);
				}
				for (int l = wsetlokwc.ycevuwuzx(-1408417801); l < pos; l = vbvewajeo.xjjpcahuf(l, ytsgujnjf.iwhuxvmyb(2139484863)))
				{
					stream.Buf[l] = (byte)CShellApiNatives.f1(l);
				}
				// The reply key is the nonce XORed with a long read from the reply. The last check
				// compares another long against a value bound to the same nonce.
				long num3 = num ^ stream.readLong();
				for (int m = rgbzdlglu.wqeawviae(1008511714); m < pos; m = bmpudehcl.hrvrkoojg(m, fkcuyphid.iqrplkqgt(-1887091263)))
				{
					stream.Buf[m] ^= getCipherByte(num3 + m);
				}
				if ((stream.readLong() == (num ^ 898763339717733289L) ? 1 : 0) == bmmibyune.klwsjprpb(-1491481980))
				{
					return lickqikkb.rxjojqfgm(2058735786);
				}
			}
			catch (Exception)
			{
				return qkwryqitl.qfczaleax(-774704024);
			}
			return tqgeethxt.qmoqubggu(-773507885);
		}

		protected static long getRandom64()
		{
			System.Runtime.InteropServices.ComTypes.FILETIME lpSystemTimeAsFileTime = default(System.Runtime.InteropServices.ComTypes.FILETIME);
			CShellApiNatives.GetSystemTimeAsFileTime(out lpSystemTimeAsFileTime);
			// Keeps the low 8 bits of the low dword and shifts the high dword above them; e.g. low
			// 0x12345678 and high 0x1 give 0x178.
			long num = ((lpSystemTimeAsFileTime.dwLowDateTime & 0xFF) | ((long)lpSystemTimeAsFileTime.dwHighDateTime << 8));
			return num;
		}

		protected static byte getCipherByte(long key)
		{
			ecrekmrqy.tqslgemjg();
			// Six table entries, each indexed by the key modulo its own divisor, are folded
			// together and truncated to one byte.
			int num = CShellApiSupportTables.TABLE_967[(int)(key % ojdzsvdcz.aysxhdxrt(-364871524))];
			num ^= CShellApiSupportTables.TABLE_971[(int)(key % vzctcqygi.fbswqwork(-1024660886))];
			num = lsgcwxfaf.fxemeeakl(num, CShellApiSupportTables.TABLE_977[(int)(key % wzzyrgmmz.evoggrnms(961736191))]);
			num ^= CShellApiSupportTables.TABLE_983[(int)(key % npshqgdiq.qerpbwpkb(-1697586040))];
			num = ocpwibykk.ikscexhdk(num, CShellApiSupportTables.TABLE_991[(int)(key % npzudocoz.xugfvkhlc(-193034076))]);
			num ^= CShellApiSupportTables.TABLE_997[(int)(key % vymebawbs.tfeshxlni(677335670))];
			byte result = (byte)num;
			return result;
		}
	}
}
