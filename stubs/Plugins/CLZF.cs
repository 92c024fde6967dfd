// Stand-in for CLZF, the community LZF compression script (Unity wiki): the decompressor the packet reader calls.
// LZF stream: a control byte below 32 starts a run of (ctrl + 1) literal bytes; otherwise its top 3 bits give the
// length - 2 of a copy (7 means "add the next byte"), its low 5 bits and the next byte the distance - 1 back.
using System;

public static class CLZF
{
	public static byte[] Decompress(byte[] input)
	{
		byte[] output = new byte[Math.Max(input.Length * 2, 64)];
		int iidx = 0, oidx = 0;
		while (iidx < input.Length)
		{
			int ctrl = input[iidx++];
			if (ctrl < 32)
			{
				ctrl++;
				Reserve(ref output, oidx + ctrl);
				Buffer.BlockCopy(input, iidx, output, oidx, ctrl);
				iidx += ctrl;
				oidx += ctrl;
			}
			else
			{
				int len = ctrl >> 5;
				int reference = oidx - ((ctrl & 0x1f) << 8) - 1;
				if (len == 7)
					len += input[iidx++];
				reference -= input[iidx++];
				len += 2;
				Reserve(ref output, oidx + len);
				while (len-- > 0)
					output[oidx++] = output[reference++];
			}
		}
		Array.Resize(ref output, oidx);
		return output;
	}

	static void Reserve(ref byte[] output, int size)
	{
		if (size > output.Length)
			Array.Resize(ref output, Math.Max(size, output.Length * 2));
	}
}
