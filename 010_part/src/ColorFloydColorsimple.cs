/*
 * Converts a spread of colors, read as a width-by-height image, into opaque grey colors whose
 * level is rounded to a whole number, so channels in 0..1 give black or white. Evaluate takes the
 * size from the first Width and Height slices and passes each pixel through GrauBerechnen.
 */
using System;
using System.ComponentModel.Composition;
using VVVV.Core.Logging;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;

namespace VVVV.Nodes
{
	[PluginInfo(Name = "FloydColorsimple", Category = "Color", Help = "Basic template with one color in/out", Tags = "")]
	public class ColorFloydColorsimpleNode : IPluginEvaluate
	{
		[Input("Input")]
		private ISpread<RGBAColor> FColorIn;
		[Input("Width", DefaultValue = 64)]
		private IDiffSpread<int> FWidthIn;
		[Input("Height", DefaultValue = 64)]
		private IDiffSpread<int> FHeightIn;
		[Output("Output")]
		private ISpread<RGBAColor> FColorOut;
		[Import()]
		private ILogger FLogger;
		public double[,] DitheringArray;
		public double[] Grey;
		public void Evaluate(int SpreadMax)
		{
			FColorOut.SliceCount = SpreadMax;
			int height = FHeightIn[0];
			int width = FWidthIn[0];
			DitheringArray = new double[height, width];
			int spaltenid = 0;
			int reihenid = 0;
			double rot = 0;
			double gruen = 0;
			double blau = 0;
			double grau = 0;
			for (spaltenid = 0; spaltenid < width; spaltenid++)
			{
				for (reihenid = 0; reihenid < height; reihenid++)
				{
					// Slices are row-major: with width 64, row 2, column 5 is slice 2*64+5 = 133.
					RGBAColor pixelinorm = FColorIn[reihenid * width + spaltenid];
					rot = pixelinorm.R;
					gruen = pixelinorm.G;
					blau = pixelinorm.B;
					grau = GrauBerechnen(rot, gruen, blau);
					DitheringArray[reihenid, spaltenid] = grau;
					FColorOut[reihenid * width + spaltenid] = new RGBAColor(DitheringArray[reihenid, spaltenid], DitheringArray[reihenid, spaltenid], DitheringArray[reihenid, spaltenid], 1);
				}
			}
		}
		public double GrauBerechnen(double rot, double gruen, double blau)
		{
			// Weighted luminance is rounded to the nearest integer; e.g. R=G=B=0.6 gives 0.6,
			// rounded to 1. Math.Round sends an exact 0.5 to the even value, giving 0.
			return Math.Round(rot * 0.299 + gruen * 0.587 + blau * 0.114);
		}
	}
}
