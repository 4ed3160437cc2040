// Stands in for vvvv: its colour type (VVVV.Utils.VColor) and the utility namespaces that the nodes only import.
using System;
using System.Drawing;

namespace VVVV.Utils.VColor
{
	// R, G, B and A from 0 to 1; a byte becomes value / 255 and comes back rounded.
	public struct RGBAColor
	{
		public double R, G, B, A;

		public RGBAColor(double r, double g, double b, double a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public Color Color
		{
			get { return Color.FromArgb(ToByte(A), ToByte(R), ToByte(G), ToByte(B)); }
		}

		public static explicit operator RGBAColor(Color color)
		{
			return new RGBAColor(color.R / 255.0, color.G / 255.0, color.B / 255.0, color.A / 255.0);
		}

		static int ToByte(double value)
		{
			return (int)Math.Round(value * 255);
		}
	}
}

namespace VVVV.Utils.VMath
{
	internal class Imported
	{
	}
}

namespace VVVV.Utils.VImage
{
	internal class Imported
	{
	}
}

namespace VVVV.Utils.VSpreads
{
	internal class Imported
	{
	}
}

namespace VVVV.Utils.Image
{
	internal class Imported
	{
	}
}
